/*
 * Writes converter constant 8: the Wi-Fi encoding name mapped to one byte by CodingHelper,
 * followed by three zero bytes.
 */
using SharedProjectQuamemex.Helpers.ComProtocolHelpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendWifiEncodingWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 8;

        protected override byte[] Value => new byte[] { CodingHelper.GetCodingByte(WifiEtherConfig.Instance.WifiEncoding), 0, 0, 0 };
    }
}
