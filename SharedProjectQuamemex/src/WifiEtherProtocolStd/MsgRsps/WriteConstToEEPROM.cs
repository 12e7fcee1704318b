/*
 * Converter command 2, sent in the shared command frame with the usual 11-byte reply check.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class WriteConstToEEPROM : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 2;
    }
}
