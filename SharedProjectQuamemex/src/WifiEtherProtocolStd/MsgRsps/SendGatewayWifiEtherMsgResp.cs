/*
 * Writes converter constant 4: the gateway text from WifiEtherConfig as four address bytes.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendGatewayWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 4;

        protected override byte[] Value => GetIpBytes(WifiEtherConfig.Instance.Gateway);
    }
}
