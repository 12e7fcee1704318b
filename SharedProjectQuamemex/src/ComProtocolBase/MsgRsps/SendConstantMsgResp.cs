/*
 * Base for writing one controller constant. The subclass gives the identifier letters and
 * LoadByteValue, which reads the value from ComProtocolConfig. This class builds the 'S' frame and
 * defines the accepted reply.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public abstract class SendConstantMsgResp : NoWifiEtherProtocolMsgRspBase
    {
        /// <summary>
        /// Called with Param while the frame is built, so the value reflects ComProtocolConfig at
        /// send time.
        /// </summary>
        public abstract byte LoadByteValue(int data);

        public abstract char Identifier1 { get; }

        public abstract char Identifier2 { get; }

        /// <summary>
        /// Uses the same static flag as GetConstantMsgResp, so gets and sends agree on whether
        /// Param must be echoed.
        /// </summary>
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]>
        {
            GetConstantMsgResp.IsPt41ProtocolUsed ? new[] { (byte)Identifier1, (byte)Identifier2, (byte)Param } : new[] { (byte)Identifier1, (byte)Identifier2 }
        };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[]
        {
            (byte)Identifier1, (byte)Identifier2, (byte)Param, LoadByteValue(Param), (byte)'S',
            ProtocolConstants.DataPadding, ProtocolConstants.DataPadding
        });
    }
}
