/*
 * Converter command 6; its reply must be 272 bytes, and MaxTimeToReceiveMsg is raised to 8000 for
 * it.
 */
namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class GetNetworksWifiEtherMsgResp : WifiEtherCommandMsgRsp
    {
        public override byte CommandNumber => 6;

        public override int CorrectResponseLength => 272;

        public override int MaxTimeToReceiveMsg => 8000;
    }
}
