/*
 * Converter command 3, using the shared command frame and reply checks.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class SetAccesPointModelWifiEtherMsgResp : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 3;
    }
}
