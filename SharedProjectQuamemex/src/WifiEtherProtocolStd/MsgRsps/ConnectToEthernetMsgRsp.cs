/*
 * Converter command 5, sent in the shared command frame with the default reply checks.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class ConnectToEthernetMsgRsp : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 5;
    }
}
