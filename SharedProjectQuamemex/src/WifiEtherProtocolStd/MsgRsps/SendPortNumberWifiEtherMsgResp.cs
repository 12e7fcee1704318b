/*
 * Writes converter constant 7: the selected device's port number in the first two bytes.
 */
using SharedProjectQuamemex.Pages;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendPortNumberWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 7;

        protected override byte[] Value
        {
            get
            {
                int port = ((AppBase)Xamarin.Forms.Application.Current).AppWidthDataBaseNotGeneric.SelectedDevice.PortNumber;
                // High byte first, so port 5000 gives 0x13, 0x88, 0, 0; any bits above 16 are
                // dropped.
                return new byte[] { (byte)(port >> 8), (byte)port, 0, 0 };
            }
        }
    }
}
