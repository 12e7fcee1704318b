/*
 * One program entry: from Time of day on, Temperature applies, and DayDataModelId links the entry
 * to its day.
 */
using System;
using SQLite;

namespace SharedProjectQuamemex.QuamemexModels
{
    public class TimeTemperatureEntryModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int DayDataModelId { get; set; }

        public TimeSpan Time { get; set; }

        public double Temperature { get; set; }
    }
}
