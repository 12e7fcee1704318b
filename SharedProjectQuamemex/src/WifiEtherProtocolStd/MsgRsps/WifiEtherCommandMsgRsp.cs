using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public abstract class WifiEtherCommandMsgRsp : MsgRespWithData
    {
        public abstract byte CommandNumber { get; }

        public override ProtocolType ProtocolType => ProtocolType.WifiEtherProtocol;

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new[] { (byte)'C', (byte)'X', CommandNumber } };

        public override int CorrectResponseLength => 11;

        // The converter set-up shows a failed step itself (ActionWhenDone sees IsMsgOk false), so it does not end the batch.
        public override bool ShouldEndIfError => false;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[] { (byte)'C', (byte)'X', CommandNumber, 0, 0, 0, 0 });
    }
}
