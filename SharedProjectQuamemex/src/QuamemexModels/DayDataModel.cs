/*
 * Holds one day of a program: its weekday, its parent program Id and the time/temperature entries
 * loaded through the static TimeTempFunc. The static delegates must be set before entries are read
 * or copied. While they are unset, entries come back null and copying marks nothing dirty.
 * Weekdays are stored Monday-first and are converted here to and from .NET's Sunday-first
 * DayOfWeek.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedProjectQuamemex.CustomTypes.DayOfWeek;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;
using SQLite;

namespace SharedProjectQuamemex.QuamemexModels
{
    public class DayDataModel
    {
        [Ignore]
        public static Func<List<ProgramModel>> GetProgramsFunc { get; set; }

        [Ignore]
        public static Func<int, List<TimeTemperatureEntryModel>> TimeTempFunc { get; set; }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ProgramModelId { get; set; }

        public MyDayOfWeek Day { get; set; }

        private List<TimeTemperatureEntryModel> _timeTemperatureEntryes;
        /// <summary>
        /// Loaded on first use through TimeTempFunc; an empty result is not kept, so a later read retries.
        /// </summary>
        [Ignore]
        public List<TimeTemperatureEntryModel> TimeTemperatureEntryes
        {
            get
            {
                if (_timeTemperatureEntryes == null || _timeTemperatureEntryes.Count == 0)
                {
                    _timeTemperatureEntryes = TimeTempFunc?.Invoke(Id);
                }
                return _timeTemperatureEntryes;
            }
        }

        public bool IsCurrentlyActive => Day == GetMyDay(DateTime.Now);

        /// <summary>
        /// Shifts Monday-first to Sunday-first. Monday 0 becomes 1 and Sunday 6 becomes (6+1)%7 =
        /// 0, which is then named in the picked language's culture.
        /// </summary>
        public string DayText => Pt41Strings.Culture.DateTimeFormat.GetDayName((System.DayOfWeek)(((int)Day + 1) % SharedDataConstants.DaysInWeekCount));

        /// <summary>
        /// Copies the times and temperatures entry by entry (Ids stay) and marks the target's program dirty.
        /// </summary>
        public void CopyTimeTempsTo(DayDataModel target)
        {
            var source = TimeTemperatureEntryes ?? new List<TimeTemperatureEntryModel>();
            var dest = target.TimeTemperatureEntryes ?? new List<TimeTemperatureEntryModel>();
            // Only the overlapping entries are copied. With 4 source and 3 target entries, the
            // first 3 are copied and the target gets no new rows.
            for (int i = 0; i < Math.Min(source.Count, dest.Count); i++)
            {
                dest[i].Time = source[i].Time;
                dest[i].Temperature = source[i].Temperature;
            }
            var program = GetProgramsFunc?.Invoke().FirstOrDefault(p => p.Id == target.ProgramModelId);
            if (program != null)
            {
                program.IsDirty = true;
            }
        }

        internal static MyDayOfWeek GetMyDay(DateTime date)
        {
            // Converts Sunday-first to Monday-first: Sunday 0 gives (0+6)%7 = 6, and Monday 1
            // gives 0.
            return (MyDayOfWeek)(((int)date.DayOfWeek + 6) % SharedDataConstants.DaysInWeekCount);
        }
    }
}
