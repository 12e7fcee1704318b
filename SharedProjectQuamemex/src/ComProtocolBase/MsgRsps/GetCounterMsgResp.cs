/*
 * Reads the device's configuration counter with a 0x10 'COUNT' frame and saves the 11-byte reply's
 * bytes 3..6, high byte first, into ComProtocolConfig.Counter.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class GetCounterMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 4, (byte)'P', 0x10 } };

        public override int CorrectResponseLength => 11;

        // A failed counter read only makes the app ask which way to transfer the data.
        public override bool ShouldEndIfError => false;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[] { 0x10, 0, (byte)'C', (byte)'O', (byte)'U', (byte)'N', (byte)'T' });

        /// <summary>
        /// Bytes 0,0,1,2 give 258; the uint cast keeps a top byte of 0x80 or more as a large
        /// positive value.
        /// </summary>
        public Action<byte[]> SaveAction => r =>
            ComProtocolConfig.Instance.Counter = (uint)(r[3] << 24 | r[4] << 16 | r[5] << 8 | r[6]);
    }
}
