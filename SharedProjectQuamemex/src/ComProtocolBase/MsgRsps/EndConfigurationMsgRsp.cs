/*
 * Builds the end-of-configuration request 0x11,0,'E','N','D' plus two pad bytes and footer. It
 * accepts only an 11-byte reply starting 4,'P',0x11.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class EndConfigurationMsgRsp : NoWifiEtherProtocolMsgRspBase
    {
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 4, (byte)'P', 0x11 } };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[] { 0x11, 0, (byte)'E', (byte)'N', (byte)'D', ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });
    }
}
