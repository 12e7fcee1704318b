/*
 * Writes converter constant 2: the static IP address text from WifiEtherConfig as four address
 * bytes.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendIpAddressWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 2;

        protected override byte[] Value => GetIpBytes(WifiEtherConfig.Instance.IpAddress);
    }
}
