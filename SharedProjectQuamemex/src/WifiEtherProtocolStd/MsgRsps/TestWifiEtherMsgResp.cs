/*
 * Converter command 1, using the shared seven-byte command frame and its 11-byte reply.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class TestWifiEtherMsgResp : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 1;
    }
}
