/*
 * Writes converter constant 9: the SSID as a zero-padded 32-byte UTF-8 field.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendWifiSSIDWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 9;

        protected override byte[] Value => GetTextBytes(WifiEtherConfig.Instance.Ssid);
    }
}
