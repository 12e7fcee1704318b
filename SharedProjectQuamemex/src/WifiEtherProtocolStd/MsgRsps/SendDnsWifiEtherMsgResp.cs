/*
 * Writes converter constant 5: the DNS server text from WifiEtherConfig as four address bytes.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendDnsWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 5;

        protected override byte[] Value => GetIpBytes(WifiEtherConfig.Instance.Dns);
    }
}
