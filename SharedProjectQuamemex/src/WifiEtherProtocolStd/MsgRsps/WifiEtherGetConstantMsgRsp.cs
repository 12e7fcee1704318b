/*
 * Base for reading one converter constant: the request is 'C', 'G', the constant number and four
 * zero bytes plus the shared footer, and the expected reply is 11 bytes starting with 'C', 'G' and
 * the same number. The subclass's SaveAction stores fields from that reply, and a failed read does
 * not end the batch.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public abstract class WifiEtherGetConstantMsgRsp : MsgRespWithData, ISavingDataSync
    {
        public abstract byte ConstNumber { get; }

        public abstract Action<byte[]> SaveAction { get; }

        public override ProtocolType ProtocolType => ProtocolType.WifiEtherProtocol;

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new[] { (byte)'C', (byte)'G', ConstNumber } };

        public override int CorrectResponseLength => 11;

        public override bool ShouldEndIfError => false;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[] { (byte)'C', (byte)'G', ConstNumber, 0, 0, 0, 0 });
    }
}
