/*
 * Writes converter constant 10: the Wi-Fi network password as a zero-padded 32-byte UTF-8 field.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendWifiPasswordWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 10;

        protected override byte[] Value => GetTextBytes(WifiEtherConfig.Instance.WifiNetworkPassword);
    }
}
