/*
 * Models a zone's weekly program and works out which temperature it calls for right now. Day data
 * come lazily from the static DayDataRepository, and each day's entries come from DayDataModel, so
 * both must be loaded before ProgramTemp is meaningful. ProgramCouldHaveChanged compares that
 * temperature with the remembered PreviousProgramTemp. CopyDayDataTo copies a week day by day into
 * another program, which marks that program dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SharedProjectQuamemex.RepositoriesAsync;
using SharedProjectQuamemex.SharedConstants;
using SQLite;

namespace SharedProjectQuamemex.QuamemexModels
{
    /// <summary>
    /// A zone's weekly program: DayDatas[i] is day i (Monday = 0), each with its time/temperature entries.
    /// </summary>
    public class ProgramModel : INotifyPropertyChanged
    {
        [Ignore]
        public static DayDataRepositoryAsync DayDataRepository { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        private string _name;
        public string Name { get => _name; set => Set(ref _name, value); }

        /// <summary>
        /// Set by DayDataModel.CopyTimeTempsTo when a copy writes into this program's entries.
        /// </summary>
        public bool IsDirty { get; set; }

        [Ignore]
        public double PreviousProgramTemp { get; set; }

        // Named by the shared handlers through nameof; ZoneModel declares its own typed versions.
        [Ignore]
        public bool WasSwitchedOffByUser { get; set; }
        [Ignore]
        public int StateOfZone { get; set; }

        private List<DayDataModel> _dayDatas;
        [Ignore]
        public List<DayDataModel> DayDatas
        {
            get
            {
                if (_dayDatas == null || _dayDatas.Count == 0)
                {
                    // Reads the repository's cache, ordered Monday first. An empty result is not
                    // kept, so later reads ask again.
                    _dayDatas = DayDataRepository?.GetAll().Where(d => d.ProgramModelId == Id).OrderBy(d => d.Day).ToList();
                }
                return _dayDatas;
            }
        }

        /// <summary>
        /// The temperature of the latest entry not after now, searching today and then back day by
        /// day (a week back ends on today's latest entry). Without entries, PreviousProgramTemp.
        /// </summary>
        [Ignore]
        public double ProgramTemp
        {
            get
            {
                var now = DateTime.Now;
                var today = (int)DayDataModel.GetMyDay(now);
                // Runs eight times, with back from 0 to 7; back 7 is today again without the time
                // filter. For example, on Wednesday at 06:00 with the first entry at 08:00,
                // nothing is found at back 0, so the loop takes Tuesday's latest entry, say the
                // one at 22:00.
                for (int back = 0; back <= SharedDataConstants.DaysInWeekCount; back++)
                {
                    // (today - back + 7) % 7 wraps around the week: today Monday 0 with back 1
                    // gives Sunday 6.
                    var day = DayDatas?.FirstOrDefault(d => (int)d.Day == (today - back + SharedDataConstants.DaysInWeekCount) % SharedDataConstants.DaysInWeekCount);
                    var entry = day?.TimeTemperatureEntryes?
                        .Where(e => back > 0 || e.Time <= now.TimeOfDay)
                        .OrderBy(e => e.Time)
                        .LastOrDefault();
                    if (entry != null)
                    {
                        return entry.Temperature;
                    }
                }
                return PreviousProgramTemp;
            }
        }

        public virtual bool ProgramCouldHaveChanged()
        {
            var programTemp = ProgramTemp;
            // A change smaller than 0.01 counts as none. A real change is stored, so the next call
            // returns false until the temperature moves again. With no entries, ProgramTemp equals
            // PreviousProgramTemp, so this returns false.
            if (Math.Abs(PreviousProgramTemp - programTemp) > 0.01)
            {
                PreviousProgramTemp = programTemp;
                return true;
            }
            return false;
        }

        public void CopyDayDataTo(ProgramModel target)
        {
            foreach (var day in DayDatas ?? new List<DayDataModel>())
            {
                // Days are matched by weekday, not by position, and a weekday missing in the
                // target is skipped.
                var targetDay = target.DayDatas?.FirstOrDefault(d => d.Day == day.Day);
                if (targetDay != null)
                {
                    day.CopyTimeTempsTo(targetDay);
                }
            }
        }

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values raise no PropertyChanged and return false.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
