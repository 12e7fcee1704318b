/*
 * Maps a time-temperature entry to the zone that owns it, and throws ArgumentNullException for a
 * null zone list or a null entry.
 */
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pt41Lib.AppSpecificClases
{
    public class Pt41ModelsHelper
    {
        public static ZoneModel GetZoneFromTimeTemp(List<ZoneModel> allZones, TimeTemperatureEntryModel timeTemp)
        {
            if (allZones == null)
            {
                throw new ArgumentNullException(nameof(allZones));
            }
            if (timeTemp == null)
            {
                throw new ArgumentNullException(nameof(timeTemp));
            }

            // Entry Ids are 1-based, with DayDatasCountInZone * 6 entries per zone. With 7 days of
            // 6 entries, Ids 1–42 give zone 1 and Ids 43–84 give zone 2.
            var zoneId = (timeTemp.Id - 1) / (SharedProtocolConstants.DayDatasCountInZone * 6);
            zoneId++;

            // Only a computed Id below the list count is looked up, and that lookup gives null if
            // no zone has that Id. Otherwise the last zone is returned, so with 8 zones an Id of 8
            // or 9 both yield the last element. An empty list makes Last throw.
            if (allZones.Count > zoneId)
            {
                return allZones.FirstOrDefault(x => x.Id == zoneId);
            }
            else
            {
                return allZones.Last();
            }
        }
    }
}
