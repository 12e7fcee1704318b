/*
 * Reads the device clock with a 0x8E frame and saves it into TimeFromDevice. It is skipped on
 * firmware older than 18.3.
 */
using System;
using System.Collections.Generic;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class GetCurrentTimeMsgRsp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        /// <summary>
        /// 18.3 compares as 18 * 256 + 3 = 4611, so firmware 4610 (18.2) skips this message.
        /// </summary>
        public override bool ShouldSendTheData => GetShouldSendMsgBaseOnFirmwareVersion(18, 3);

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 0x8E } };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new byte[] { 0x8E, 0, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });

        /// <summary>
        /// Year is stored as an offset from 2000. Fields that form no valid date, such as month 0,
        /// make the DateTime constructor throw.
        /// </summary>
        public Action<byte[]> SaveAction => r =>
            ComProtocolConfig.Instance.TimeFromDevice = new DateTime(2000 + r[1], r[2], r[3], r[4], r[5], r[6]);
    }
}
