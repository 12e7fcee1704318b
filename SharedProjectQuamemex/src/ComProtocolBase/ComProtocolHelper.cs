/*
 * Converts between controller bytes and app values: half-degree temperatures, tenths, ASCII flags
 * and the week schedule held in the 0x8D reply.
 */
using System;
using System.Linq;
using SharedProjectQuamemex.QuamemexModels;

namespace SharedProjectQuamemex.ComProtocolBase
{
    public static class ComProtocolHelper
    {
        public static byte GetByteFromTemp(double temp)
        {
            // Clamps to 0..127.5 first so the doubled value fits a byte. Math.Round rounds halves
            // to even: 21.3 gives 43, 21.25 gives 42, and -4 gives 0.
            return (byte)Math.Round(Math.Min(Math.Max(temp, 0), 127.5) * 2);
        }

        public static double GetTempFromByte(byte value)
        {
            return value / 2.0;
        }

        public static double GetTenthsFromByte(byte value)
        {
            // Keeps only the low four bits, so 0x23 gives 0.3.
            return (value & 0x0F) / 10.0;
        }

        public static bool IsTrueFromAscii(byte value)
        {
            return value == (byte)'A';
        }

        /// <summary>
        /// Writes at most six entries, taken in Id order; extra entries are left untouched. A null
        /// day or entry list returns with no change.
        /// </summary>
        public static void LoadTimeTempEntryes(byte[] payload, DayDataModel day)
        {
            if (day == null || day.TimeTemperatureEntryes == null)
            {
                return;
            }

            // Each day takes 12 bytes after a 3-byte header, so day 2 starts at byte 27. The
            // payload must reach byte offset + 11.
            int offset = 3 + 12 * (int)day.Day;
            var entries = day.TimeTemperatureEntryes.OrderBy(x => x.Id).Take(6).ToList();
            for (int i = 0; i < entries.Count; i++)
            {
                // Time is stored in ten-minute steps: byte 42 gives 420 minutes, which is 07:00.
                entries[i].Time = TimeSpan.FromMinutes(payload[offset + 2 * i] * 10);
                entries[i].Temperature = GetTempFromByte(payload[offset + 2 * i + 1]);
            }
        }
    }
}
