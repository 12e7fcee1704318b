/*
 * Base for reading one controller constant. The subclass gives the two identifier letters and a
 * save action. This class builds the 'G' request frame, defines the accepted reply and takes the
 * value from the reply.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public abstract class GetConstantMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        /// <summary>
        /// Static and shared with SendConstantMsgResp; when true, a reply must also echo Param as
        /// its third byte.
        /// </summary>
        public static bool IsPt41ProtocolUsed { get; set; }

        public abstract char Identifier1 { get; }

        public abstract char Identifier2 { get; }

        public abstract Action<byte[]> SaveAction { get; }

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]>
        {
            IsPt41ProtocolUsed ? new[] { (byte)Identifier1, (byte)Identifier2, (byte)Param } : new[] { (byte)Identifier1, (byte)Identifier2 }
        };

        public override int CorrectResponseLength => 11;

        /// <summary>
        /// The value slot carries a pad byte, since a get supplies no value.
        /// </summary>
        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[]
        {
            (byte)Identifier1, (byte)Identifier2, (byte)Param, ProtocolConstants.DataPadding, (byte)'G',
            ProtocolConstants.DataPadding, ProtocolConstants.DataPadding
        });

        /// <summary>
        /// The value the device holds after the operation sits at byte 3 of the reply.
        /// </summary>
        protected byte GetDataFromConstResponse(byte[] response)
        {
            return response[3];
        }
    }
}
