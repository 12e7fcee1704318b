/*
 * Checks the weekly heating programs of zones: editing a day, showing programs read from the
 * controller, copying a day to other days and a program to other zones, and two model helpers.
 * Changes are confirmed in the UI. The tests then wait for the matching frames at the simulated
 * controller and compare its memory with the entries in the app's SQLite file, read through
 * Stored. Days are indexed from Monday as 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.LocalizationManager;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class ProgramTests
    {
        static ZoneModel Zone(int id) => Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(id);

        /// <summary>
        /// DayOfWeek counts from Sunday as 0; adding 6 modulo 7 maps Monday to 0 and Sunday to 6.
        /// </summary>
        static int Today => ((int)DateTime.Now.DayOfWeek + 6) % 7;

        /// <summary>
        /// Takes the name the app itself gives that day, so taps match the screen.
        /// </summary>
        static string DayName(int day) => Zone(1).DayDatas[day].DayText;

        static List<T> Visible<T>(Element element) where T : Element
        {
            // A hidden element hides its whole subtree, so nothing below it is collected. The walk
            // puts a parent before its LogicalChildren, so First picks the outermost, earliest
            // match.
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return new List<T>();
            }
            var found = element is T t ? new List<T> { t } : new List<T>();
            found.AddRange(element.LogicalChildren.SelectMany(Visible<T>));
            return found;
        }

        static List<TimeTemperatureEntryModel> Stored(TestApp app, int zoneId, int day)
        {
            using var db = new SQLiteConnection(Path.Combine(app.Home, "default.db"));
            // The day row is the one whose ProgramModelId equals the zone id, with Day compared in
            // memory after ToList; entries come in Id order, so index 1 is the day's second entry.
            var dayId = db.Table<DayDataModel>().Where(d => d.ProgramModelId == zoneId).ToList().First(d => (int)d.Day == day).Id;
            return db.Table<TimeTemperatureEntryModel>().Where(e => e.DayDataModelId == dayId).OrderBy(e => e.Id).ToList();
        }

        static void Connect(TestApp app)
        {
            app.Connect(Pt41Strings.DeviceToPc);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
        }

        static void OpenDay(TestApp app, string graphEntry, int day)
        {
            app.Tap("Zone 1");
            app.Tap(graphEntry);
            app.Tap(DayName(day));
        }

        [Fact]
        public void DayDetailChangeIsSavedSentAndMovesTheAutoTemperature()
        {
            using var app = new TestApp();
            Connect(app);
            OpenDay(app, "06:00 21.0", Today);
            app.WaitFor("Zone 1 - " + DayName(Today));

            var page = Application.Current.MainPage;
            // The first time picker goes to midnight and every visible slider to its maximum, so
            // each stored entry should end at TempRangeMax.
            Visible<TimePicker>(page).First().Time = TimeSpan.Zero;
            foreach (var slider in Visible<Slider>(page))
            {
                slider.Value = slider.Maximum;
            }
            var max = SharedProjectQuamemex.ComProtocolBase.ComProtocolConfig.Instance.TempRangeMax;
            app.Tap(Pt41Strings.Confirm);
            // Waits for a 0x0D frame carrying 1 and today's index before reading the stored
            // results.
            Assert.True(AppRunner.RunUntil(() => app.Received(0x0D).Any(f => f[1] == 1 && f[2] == Today), TimeSpan.FromSeconds(30)));

            var stored = Stored(app, 1, Today);
            Assert.Equal(TimeSpan.Zero, stored[0].Time);
            Assert.All(stored, e => Assert.Equal(max, e.Temperature));
            // Editing today also moves the zone's desired temperature to the new program value.
            Assert.Equal(max, Zone(1).DesiredTemp);
            lock (app.Device.Memory)
            {
                // Both today's fourth entry and its first time changed at the controller, so the
                // send carried the whole day.
                Assert.Equal(max, app.Device.Memory.Zones[0].Temps[Today, 3]);
                Assert.Equal(TimeSpan.Zero, app.Device.Memory.Zones[0].Times[Today, 0]);
            }
        }

        [Fact]
        public void ProgramsReadFromTheControllerShowInTheProgramAndDayViews()
        {
            using var app = new TestApp();
            // Opens the day view and goes back before connecting, so the views already exist when
            // the controller's program is read.
            OpenDay(app, "06:00 21.0", Today);
            app.Tap("<");
            lock (app.Device.Memory)
            {
                // The controller's first entry for today becomes 05:00 at 23.5, so the read must
                // replace the app's 06:00 21.0.
                app.Device.Memory.Zones[0].Times[Today, 0] = TimeSpan.FromHours(5);
                app.Device.Memory.Zones[0].Temps[Today, 0] = 23.5;
            }
            Connect(app);
            app.Tap("Zone 1");
            app.Tap("05:00 23.5");
            app.WaitFor("05:00\n23.5°");
            app.Tap(DayName(Today));
            Assert.Equal(TimeSpan.FromHours(5), Visible<TimePicker>(Application.Current.MainPage).First().Time);
            app.WaitFor("23.5°");
        }

        [Fact]
        public void CopyDayCopiesToTheChosenDaysAndCancelChangesNothing()
        {
            using var app = new TestApp();
            // Three days after today, none of them today, and none equal to each other.
            int copiedDay = (Today + 1) % 7, targetDay = (Today + 3) % 7, untouchedDay = (Today + 5) % 7;
            lock (app.Device.Memory)
            {
                app.Device.Memory.Zones[0].Times[copiedDay, 1] = TimeSpan.FromHours(9);
                app.Device.Memory.Zones[0].Temps[copiedDay, 1] = 24.5;
            }
            Connect(app);
            OpenDay(app, "06:00 21.0", copiedDay);
            // Frames are counted before the copy dialog, so the cancel check can see that no new
            // sends went out.
            var sent = app.Received(0x0D).Count;

            app.Tap(Pt41Strings.CopyDayToTitle);
            app.Tap(DayName(Today));
            app.Tap(Pt41Strings.Cancel);
            // Advancing 11 s gives any queued send its chance, so an unchanged count means Cancel
            // queued nothing; today's second entry keeps the preset 18.
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(11));
            Assert.Equal(18, Stored(app, 1, Today)[1].Temperature);
            Assert.Equal(sent, app.Received(0x0D).Count);

            app.Tap(Pt41Strings.CopyDayToTitle);
            Assert.False(app.Shows("Switch: on"));
            app.Tap(DayName(Today));
            app.Tap(DayName(targetDay));
            app.Tap(Pt41Strings.Ok);
            // Waits for at least seven more day frames, then compares both chosen days with the
            // copied 09:00 and 24.5 and checks that a day not chosen kept 18.
            Assert.True(AppRunner.RunUntil(() => app.Received(0x0D).Count >= sent + 7, TimeSpan.FromSeconds(30)));
            foreach (var day in new[] { Today, targetDay })
            {
                Assert.Equal(TimeSpan.FromHours(9), Stored(app, 1, day)[1].Time);
                Assert.Equal(24.5, Stored(app, 1, day)[1].Temperature);
            }
            Assert.Equal(18, Stored(app, 1, untouchedDay)[1].Temperature);
            lock (app.Device.Memory)
            {
                Assert.Equal(24.5, app.Device.Memory.Zones[0].Temps[targetDay, 1]);
                Assert.Equal(18, app.Device.Memory.Zones[0].Temps[untouchedDay, 1]);
            }

            // The zone's graph (today) and the program view show the copies.
            app.Tap("<");
            app.Tap("Zone 1");
            app.Tap("09:00 24.5");
            Assert.Equal(3, AppRunner.VisibleTexts().Count(t => t == "09:00\n24.5°"));
        }

        [Fact]
        public void CopyProgramOffersOtherSensorZonesSendsEachThenTheAutoTemperatures()
        {
            using var app = new TestApp();
            lock (app.Device.Memory)
            {
                // With four connected zones and these flags on zone index 1, the picker offers
                // zones 3 and 4 but neither zone 2 nor zone 5.
                app.Device.Memory.ConnectedZonesCount = 4;
                app.Device.Memory.Zones[1].Flags = 0x21;
                app.Device.Memory.Zones[0].Temps[2, 5] = 15.5;
            }
            Connect(app);
            app.Tap("Zone 1");
            app.Tap("06:00 21.0");
            app.Tap(Pt41Strings.CopyProgramTitle);
            app.WaitFor("Zone 3");
            Assert.True(app.Shows("Zone 4"));
            Assert.False(app.Shows("Zone 2") || app.Shows("Zone 5"));
            // Zone 1, the source, appears exactly once among the visible texts.
            Assert.Single(AppRunner.VisibleTexts(), "Zone 1");
            app.Tap("Zone 3");
            app.Tap("Zone 4");
            app.Tap(Pt41Strings.Ok);
            // The 14 frames are seven for each of the two chosen zones, as the count for second
            // byte 3 confirms at the end.
            Assert.True(AppRunner.RunUntil(() => app.Received(0x0D).Count == 14, TimeSpan.FromSeconds(30)));
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(11));
            Assert.True(AppRunner.RunUntil(() =>
            {
                lock (app.Device.Memory)
                {
                    var frames = app.Device.Handler.Received;
                    // Done once a 0x0B frame with second byte 0 comes after the last 0x0D frame,
                    // so the auto temperatures follow the program sends.
                    return frames.FindLastIndex(f => f[0] == 0x0B && f[1] == 0) > frames.FindLastIndex(f => f[0] == 0x0D);
                }
            }, TimeSpan.FromSeconds(30)));
            Assert.Equal(15.5, Stored(app, 3, 2)[5].Temperature);
            Assert.Equal(15.5, Stored(app, 4, 2)[5].Temperature);
            // Zone 5 was not chosen and keeps 18.
            Assert.Equal(18, Stored(app, 5, 2)[5].Temperature);
            lock (app.Device.Memory)
            {
                Assert.Equal(15.5, app.Device.Memory.Zones[3].Temps[2, 5]);
                Assert.Equal(7, app.Device.Handler.Received.Count(f => f[0] == 0x0D && f[1] == 3));
            }
        }

        [Fact]
        public void ProgramTemperatureIsTheLatestEntryNotAfterNowElseYesterdaysLast()
        {
            using var app = new TestApp();
            var zone = Zone(2);
            // One tick before midnight is later than any time of day the test can run at, so none
            // of today's six entries is at or before now.
            var endOfDay = TimeSpan.FromTicks(TimeSpan.TicksPerDay - 1);
            var today = zone.DayDatas[Today].TimeTemperatureEntryes;
            var yesterday = zone.DayDatas[(Today + 6) % 7].TimeTemperatureEntryes;
            for (int i = 0; i < 6; i++)
            {
                today[i].Time = endOfDay;
                today[i].Temperature = 30;
                yesterday[i].Time = TimeSpan.FromHours(23 - i);
                yesterday[i].Temperature = 10 + i;
            }
            // With no usable entry today, the value comes from yesterday's latest entry.
            // Yesterday's entries run from 23:00 down to 18:00 with 10 to 15, so 23:00 with 10
            // wins.
            Assert.Equal(10, zone.ProgramTemp);

            today[4].Time = TimeSpan.Zero;
            today[4].Temperature = 19;
            today[2].Time = TimeSpan.FromTicks(1);
            today[2].Temperature = 22.5;
            // Two entries now lie at or before now; the later one, one tick after midnight with
            // 22.5, wins over 19 at midnight.
            Assert.Equal(22.5, zone.ProgramTemp);
        }

        [Fact]
        public void ZoneFromTimeTempFindsTheZoneOwningTheEntry()
        {
            using var app = new TestApp();
            var zones = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();
            // Zones 1, 2, 31 and 32 with days 0 and 6 cover both ends of the zone list and of the
            // week, and the first and last entries cover both ends of each day.
            foreach (var id in new[] { 1, 2, 31, 32 })
            {
                foreach (var day in new[] { 0, 6 })
                {
                    var entries = Zone(id).DayDatas[day].TimeTemperatureEntryes;
                    Assert.Equal(id, Pt41ModelsHelper.GetZoneFromTimeTemp(zones, entries.First()).Id);
                    Assert.Equal(id, Pt41ModelsHelper.GetZoneFromTimeTemp(zones, entries.Last()).Id);
                }
            }
            // A null entry or a null zone list throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => Pt41ModelsHelper.GetZoneFromTimeTemp(zones, null));
            Assert.Throws<ArgumentNullException>(() => Pt41ModelsHelper.GetZoneFromTimeTemp(null, new TimeTemperatureEntryModel()));
        }
    }
}
