/*
 * Writes converter constant 1: the communication type as its enum byte, padded with three zero
 * bytes to the 4-byte value.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendCommunicationTypeWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 1;

        protected override byte[] Value => new byte[] { (byte)WifiEtherConfig.Instance.WifiEtherCommunicationType, 0, 0, 0 };
    }
}
