/*
 * Writes one zone's week schedule to the controller with 0x0D frames. With a fixed day it sends
 * that day only. With day -1 it sends one frame per FrameIndex, each built from the zone's day at
 * that index. Each frame carries up to six time/temperature pairs in Id order, and each reply must
 * echo the zone and day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class SendDayDataMsgResp : NoWifiEtherProtocolMsgRspBase
    {
        private readonly ProgramModel _zone;
        private readonly int _day;

        // day -1 sends all 7 days, one frame each; Param is the zone id.
        public SendDayDataMsgResp(ProgramModel zone, int day = -1)
        {
            _zone = zone;
            _day = day;
            // Since equality is type plus Param, two of these messages for the same zone are equal
            // whatever their day.
            Param = zone.Id;
        }

        /// <summary>
        /// With all days, frame 3 sends day 3; with a fixed day, FrameIndex is ignored.
        /// </summary>
        private int Day => _day < 0 ? FrameIndex : _day;

        /// <summary>
        /// One frame per day, counted by SharedProtocolConstants.DayDatasCountInZone, or a single
        /// frame.
        /// </summary>
        public override int FramesCount => _day < 0 ? SharedProtocolConstants.DayDatasCountInZone : 1;

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 4, (byte)'P', 0x0D, (byte)Param, (byte)Day } };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => GetDayBytes;

        private byte[] GetDayBytes()
        {
            // ElementAtOrDefault gives null when the zone has fewer days than Day, and the frame
            // is then null.
            var day = _zone.DayDatas?.ElementAtOrDefault(Day);
            if (day?.TimeTemperatureEntryes == null)
            {
                return null;
            }

            // 3 header bytes plus 32 data bytes, all pad at first; unused entry slots and the
            // trailing bytes stay pad.
            var data = Enumerable.Repeat(ProtocolConstants.DataPadding, 35).ToArray();
            data[0] = 0x0D;
            data[1] = (byte)Param;
            data[2] = (byte)Day;
            int i = 3;
            foreach (var entry in day.TimeTemperatureEntryes.OrderBy(x => x.Id).Take(6))
            {
                // Time goes out in ten-minute steps and temperature in half degrees: 07:30 becomes
                // 45 and 21.5 becomes 43.
                data[i++] = (byte)((int)entry.Time.TotalMinutes / 10);
                data[i++] = ComProtocolHelper.GetByteFromTemp(entry.Temperature);
            }
            return GetMessageWithFooter(data);
        }
    }
}
