/*
 * Converter command 7, whose correct reply is 39 bytes long instead of the default 11.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class GetCurrentIpAddressesMsgRsp : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 7;

        public override int CorrectResponseLength => 39;
    }
}
