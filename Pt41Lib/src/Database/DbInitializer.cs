using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.CustomTypes.DayOfWeek;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;

namespace Pt41Lib.Database
{
    /// <summary>
    /// Fills an empty configuration database with the controller's zones and their weekly programs.
    /// </summary>
    public static class DbInitializer
    {
        /// <summary>
        /// The all-zones messages always carry this many zones.
        /// </summary>
        const int ZonesCount = 32;

        /// <summary>
        /// The six entries of every new day: warm in the morning, at noon and in the evening,
        /// lower in between and at night.
        /// </summary>
        static readonly (TimeSpan Time, double Temperature)[] DefaultEntries =
        {
            (new TimeSpan(6, 0, 0), 21), (new TimeSpan(8, 0, 0), 18), (new TimeSpan(11, 30, 0), 21),
            (new TimeSpan(13, 0, 0), 18), (new TimeSpan(16, 0, 0), 21), (new TimeSpan(22, 0, 0), 17)
        };

        /// <summary>
        /// Does nothing when the database already has zones. Ids are given in order (zone n owns
        /// days 7(n-1)+1.. and entries 42(n-1)+1..), as Pt41ModelsHelper maps entries to zones.
        /// </summary>
        public static async Task CreateDb()
        {
            var repositories = Pt41SpecificData.GetInstance().Repositories;
            if (repositories.ZoneRepository.GetCount() != 0)
            {
                return;
            }

            var zones = new List<ZoneModel>();
            var days = new List<DayDataModel>();
            var entries = new List<TimeTemperatureEntryModel>();
            for (int zoneId = 1; zoneId <= ZonesCount; zoneId++)
            {
                // A plain zone is a sensor zone named like the ones the device reverts to.
                zones.Add(new ZoneModel
                {
                    Id = zoneId,
                    Name = string.Format("{0} {1}", Pt41Strings.Zone, zoneId),
                    ConnectedDevType = ConnectedDeviceType.Sensor,
                    ManuTemp = 21
                });
                for (int dayIndex = 0; dayIndex < SharedDataConstants.DaysInWeekCount; dayIndex++)
                {
                    var day = new DayDataModel { Id = days.Count + 1, ProgramModelId = zoneId, Day = (MyDayOfWeek)dayIndex };
                    days.Add(day);
                    foreach (var entry in DefaultEntries)
                    {
                        entries.Add(new TimeTemperatureEntryModel { Id = entries.Count + 1, DayDataModelId = day.Id, Time = entry.Time, Temperature = entry.Temperature });
                    }
                }
            }

            await repositories.ZoneRepository.SaveItemsAsync(zones);
            await repositories.DayDataRepository.SaveItemsAsync(days);
            await repositories.TimeTempRepository.SaveItemsAsync(entries);
        }
    }
}
