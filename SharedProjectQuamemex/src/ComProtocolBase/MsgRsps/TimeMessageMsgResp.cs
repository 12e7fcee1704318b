/*
 * Builds the message that sets the device clock from the phone's local time, and describes the
 * reply accepted for it: 11 bytes starting 4, 'P', 0x0E.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class TimeMessageMsgResp : NoWifiEtherProtocolMsgRspBase
    {
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 4, (byte)'P', 0x0E } };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => GetTimeBytes;

        private byte[] GetTimeBytes()
        {
            var now = DateTime.Now;
            // The year goes out as an offset from 2000, so 2025 is sent as 25; every field is a
            // single byte.
            return GetMessageWithFooter(new byte[]
            {
                0x0E, (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second
            });
        }
    }
}
