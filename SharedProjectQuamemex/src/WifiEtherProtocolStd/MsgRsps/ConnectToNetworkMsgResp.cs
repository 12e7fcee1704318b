using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class ConnectToNetworkMsgResp : WifiEtherCommandMsgRsp, ISavingDataSync
    {
        public override byte CommandNumber => 4;

        // Only 'A' (connected) is a correct reply, so a network that refuses the converter ends in the error the caller shows.
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new[] { (byte)'C', (byte)'X', CommandNumber, (byte)'A' } };

        public Action<byte[]> SaveAction => r => WifiEtherConfig.Instance.IsConnectedToWifiNetwork = r[3] == (byte)'A';
    }
}
