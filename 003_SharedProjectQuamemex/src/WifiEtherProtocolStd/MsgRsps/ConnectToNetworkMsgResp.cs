using System;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class ConnectToNetworkMsgResp : WifiEtherCommandMsgRsp, ISavingDataSync
    {
        public override byte CommandNumber => 4;

        public Action<byte[]> SaveAction => r => WifiEtherConfig.Instance.IsConnectedToWifiNetwork = r[3] == (byte)'A';
    }
}
