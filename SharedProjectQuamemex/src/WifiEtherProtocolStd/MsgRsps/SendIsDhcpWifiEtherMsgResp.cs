/*
 * Writes converter constant 6: 1 when DHCP is on and 0 for a static address, followed by three
 * zero bytes.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendIsDhcpWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 6;

        protected override byte[] Value => new byte[] { (byte)(WifiEtherConfig.Instance.IsDhcp ? 1 : 0), 0, 0, 0 };
    }
}
