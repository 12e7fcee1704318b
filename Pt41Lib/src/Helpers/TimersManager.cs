/*
 * Starts three repeating Xamarin.Forms timers that feed App's task queue. Every 45 s it queues
 * slave-info, zone-temperature and tenths-flag requests once both configs exist, and every 10 s it
 * fires the queued tasks. Every ten minutes, aligned to the clock, it re-checks automatic zones. A
 * StartTimer callback that returns true keeps repeating and one that returns false stops. Each
 * call to StartTimers starts another full set.
 */
using System;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;

namespace Pt41Lib.Helpers
{
    public class TimersManager
    {
        App currentApp = (App)Application.Current;
        public void StartTimers()
        {
            Device.StartTimer(TimeSpan.FromSeconds(45), () =>
            {
                if (ComProtocolConfig.Instance == null || WifiEtherConfig.Instance == null)
                {
                    // Returning true keeps the timer alive, so the requests start once both
                    // configs are set.
                    return true;
                }
                currentApp.AddTaskToBeDone(new SendSlaveIInfoMsgResp(false), false);
                currentApp.AddTaskToBeDone(new GetAllZonesCurrentTempMessageMsgResp(), false);
                currentApp.AddTaskToBeDone(new GetAllZonesTenthsFlagsMessageMsgResp(), true);
                return true;
            });
            Device.StartTimer(TimeSpan.FromSeconds(10), () =>
            {
                currentApp.RaiseExistingTasksFireForget();
                return true;
            });


            var now = System.DateTime.Now;
            // Time until the next ten-minute boundary. At 14:23:15 this gives (2+1)*10-23-1 = 6
            // min plus 60-15 = 45 s, landing at 14:30:00. At 14:20:00 it gives 9 min plus 60 s, so
            // an exact boundary waits a full ten minutes.
            var timeToClosestTenMinutes = new TimeSpan(0, (now.Minute / 10 + 1) * 10 - now.Minute - 1, 60 - now.Second);
            // A one-shot timer: it checks once at the boundary, then starts the ten-minute
            // repeater and returns false so that it does not fire again.
            Device.StartTimer(timeToClosestTenMinutes, () =>
            {
                CheckPrograms();
                Device.StartTimer(TimeSpan.FromMinutes(10), () =>
                {
                    CheckPrograms();
                    return true;
                });
                return false;
            });

        }
        /// <summary>
        /// Does nothing until the data instance, Repositories and ZoneRepository all exist. Zones
        /// in manual mode or held at the keeping temperature are skipped, and each remaining zone
        /// queues its own SendAllZonesAutoMsgResp.
        /// </summary>
        private void CheckPrograms()
        {
            if (Pt41SpecificData.GetInstance() != null && Pt41SpecificData.GetInstance().Repositories != null && Pt41SpecificData.GetInstance().Repositories.ZoneRepository != null)
            {
                foreach (ZoneModel zone in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
                {
                    if (zone.IsManuMode == false && zone.IsTempManagedByKeepingTemp == false)
                    {
                        zone.ProgramCouldHaveChanged();
                        currentApp.AddTaskToBeDone(new SendAllZonesAutoMsgResp(false), false);
                    }
                }
            }
        }
    }
}
