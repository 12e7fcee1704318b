/*
 * Fixes ProtocolType to NoWifiEtherProtocol for every message derived from it.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public abstract class NoWifiEtherProtocolMsgRspBase : MsgRespWithData
    {
        public override ProtocolType ProtocolType => ProtocolType.NoWifiEtherProtocol;
    }
}
