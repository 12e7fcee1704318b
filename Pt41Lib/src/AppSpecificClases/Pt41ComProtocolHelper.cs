/*
 * Turns device response payloads into stored zone records, and builds the per-zone temperature
 * list sent back to the device. Each Update method checks the payload for null and reads 32 zone
 * bytes starting at index 3. It pairs those bytes with the repository's zones by list position,
 * saves the changed zones, and then stores byte 2 as the connected zone count. The current
 * temperature is built from two responses: one writes the whole degrees and keeps the stored
 * fraction, the other keeps the whole degrees and writes the tenths. Day data instead takes the
 * zone id from byte 1 and saves that zone's time-temperature entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pt41Lib.Data;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificClases
{
    public class Pt41ComProtocolHelper
    {
        /// <summary>
        /// Created on the first GetInstance call and then kept in this static field; all the
        /// working methods are static, so the instance carries no state of its own.
        /// </summary>
        private static Pt41ComProtocolHelper Instance;
        private static App CurrentApp { get { return (App)Application.Current; } }

        public static Pt41ComProtocolHelper GetInstance()
        {
            if (Instance == null)
            {
                Instance = new Pt41ComProtocolHelper();
            }

            return Instance;
        }

        private Pt41ComProtocolHelper()
        {
           
        }


        /// <summary>
        /// Takes one value per zone in list order, either the manual or the temporary automatic
        /// temperature, then pads to 32 entries by repeating the last one: 5 zones give 27 more
        /// copies of the fifth value. An empty list makes Last() throw InvalidOperationException,
        /// and a list longer than 32 is returned as it is.
        /// </summary>
        public static List<double> GetAutoManuZones(List<ZoneModel> allZones, bool isManu)
        {
            if (allZones == null)
            {
                throw new ArgumentNullException("allZones");
            }

            var temps = new List<double>();
            foreach (var zone in allZones)
            {
                temps.Add(isManu ? zone.ManuTemp : zone.TemporaryAutoTemp);
            }

            //proper count
            for (int i = temps.Count; i < 32; i++)
                temps.Add(temps.Last());

            return temps;
        }

        public static async Task UpdateZonesFromGetAllZonesAutoRespPayloadAsync(byte[] payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            // Bytes 3 through 34 are the 32 zone temperatures, each converted by GetTempFromByte;
            // a payload shorter than 35 bytes throws IndexOutOfRangeException.
            var temps = new List<double>();
            //temp
            for (int i = 3; i < 35; i++)
            {
                var temp = ComProtocolHelper.GetTempFromByte(payload[i]);
                temps.Add(temp);
            }

            // Sorting by Id makes list index i line up with payload zone i.
            var allZones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().OrderBy(x => x.Id).ToList();
            for (int i = 0; i < allZones.Count; i++)
            {
                // Zones in manual mode, or zones whose temperature is held by keeping-temp, keep
                // their desired temperature; only the other zones take the device value.
                if (!allZones[i].IsManuMode && !allZones[i].IsTempManagedByKeepingTemp)
                {
                    allZones[i].DesiredTemp = temps[i];
                }
            }

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(allZones);

            Pt41Config.Instance.ConnectedZonesCount = payload[2];
        }

        public static async Task UpdateZonesFromGetAllZonesManuRespPayloadAsync(byte[] payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            var temps = new List<double>();
            //temp
            for (int i = 3; i < 35; i++)
            {
                var temp = ComProtocolHelper.GetTempFromByte(payload[i]);
                temps.Add(temp);
            }

            var allZones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().OrderBy(x => x.Id).ToList();
            for (int i = 0; i < allZones.Count(); i++)
            {
                // Every zone's manual temperature is overwritten whatever its mode, unlike the
                // automatic response above.
                allZones[i].ManuTemp = temps[i];
            }

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(allZones);

            Pt41Config.Instance.ConnectedZonesCount = payload[2];
        }

        public static async Task UpdateZonesFromGetAllZonesCurrentTempPayloadAsync(byte[] payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            var currentTemps = new List<int>();

            //decimal
            for (int i = 3; i < 35; i++)
            {
                // The top bit is the sign and the low seven bits are the whole degrees, so 135
                // gives -7 and 20 gives 20.
                if (payload[i] >= 128) currentTemps.Add(-1 * (payload[i] - 128));
                else { currentTemps.Add(payload[i]); }
            }
            // Here zones are paired with payload bytes in repository order, not sorted by Id as in
            // the automatic and manual responses; the flag and tenth responses do the same.
            var zones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();
            for (int i = 0; i < zones.Count; i++)
            {
                // Only the whole degrees are replaced and the stored fraction is kept: 21.4 with a
                // byte of 22 becomes 22.4, and with a byte of 130 (or 128, minus zero) -2.4 (-0.4).
                // The tenths response keeps the whole degrees instead, so the two responses can
                // arrive in either order.
                var fraction = Math.Abs(zones[i].CurrentTemperature - Math.Truncate(zones[i].CurrentTemperature));
                zones[i].CurrentTemperature = payload[i + 3] >= 128 ? -(fraction - currentTemps[i]) : fraction + currentTemps[i];
            }

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(zones);

            Pt41Config.Instance.ConnectedZonesCount = payload[2];
        }

        public static async Task UpdateZonesFromGetAllZonesFlagRespPayloadAsync(byte[] payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            // One flag byte per zone from index 3; LoadDataFromFlagsRespFlags decodes each byte
            // into the zone's own fields.
            var flags = ArrayHelper.GetSubArray(payload, 3, 32);
            var zones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();

            for (int i = 0; i < zones.Count; i++)
            {
                zones[i].LoadDataFromFlagsRespFlags(flags[i]);
            }

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(zones);

            Pt41Config.Instance.ConnectedZonesCount = payload[2];
        }

        public static async Task UpdateZonesFromGetAllZonesTenthFlagsRespPayloadAsync(byte[] payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            // The same byte carries both the tenths, read by GetTenthsFromByte, and further flags,
            // read by LoadDataFromTenthRespFlags below.
            var tenths = ArrayHelper.GetSubArray(payload, 3, 32);

            var CurrentTenth = new List<double>();
            for (int i = 0; i < 32; i++)
            {
                CurrentTenth.Add(ComProtocolHelper.GetTenthsFromByte(tenths[i]));
            }

            var zones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();
            for (int i = 0; i < zones.Count; i++)
            {
                // The tenths go away from zero: with a byte giving 0.3, 21.7 becomes 21.3, -2.7
                // becomes -2.3 and 0.7 (-0.7) becomes 0.3 (-0.3).
                zones[i].CurrentTemperature = Math.Truncate(zones[i].CurrentTemperature);

                // double.IsNegative looks at the sign bit, so truncating -0.7 gives -0.0, which
                // still counts as negative and keeps the result below zero.
                if (!double.IsNegative(zones[i].CurrentTemperature))
                    zones[i].CurrentTemperature += CurrentTenth[i];
                else
                { zones[i].CurrentTemperature -= CurrentTenth[i]; }

                zones[i].LoadDataFromTenthRespFlags(tenths[i]);
            }

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(zones);

            Pt41Config.Instance.ConnectedZonesCount = payload[2];
        }

        public static async Task UpdateZoneFromDayDataPayloadAsync(byte[] payload)
        {
            if (payload == null)
                throw new ArgumentNullException("payload");

            // Byte 1 is the zone id; an unknown id returns without saving anything and without
            // updating ConnectedZonesCount.
            int zoneId = payload[1];
            var zone = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(zoneId);
            if (zone == null)
                return;

            for (int i = 0; i < SharedDataConstants.DaysInWeekCount; i++)
            {
                // The whole payload is passed for each day together with that day's DayData;
                // LoadTimeTempEntryes decides which bytes belong to that day.
                ComProtocolHelper.LoadTimeTempEntryes(payload, zone.DayDatas?.ElementAt(i));
            }

            //get flat list of TimeTemperatureEntryModel
            var timeTemperatureEntryModels = zone.DayDatas.SelectMany(x => x.TimeTemperatureEntryes).ToList();
            // Called after all days are loaded and before the entries are saved.
            zone.ProgramCouldHaveChanged();
            try
            {
                // Only the time-temperature entries are saved here, not the zone itself. Any
                // exception from the save is caught and discarded, so the task still completes
                // normally.
                await Pt41SpecificData.GetInstance().Repositories.TimeTempRepository.SaveItemsAsync(timeTemperatureEntryModels);
            }
            catch { }
        }
    }
}
