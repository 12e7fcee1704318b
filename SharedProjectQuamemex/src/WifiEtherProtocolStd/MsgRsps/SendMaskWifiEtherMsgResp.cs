/*
 * Writes converter constant 3: the subnet mask text from WifiEtherConfig as four address bytes.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SendMaskWifiEtherMsgResp : WifiEtherSendConstantMsgRsp
    {
        public override byte ConstNumber => 3;

        protected override byte[] Value => GetIpBytes(WifiEtherConfig.Instance.Mask);
    }
}
