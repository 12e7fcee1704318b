/*
 * Drives the zone list and zone detail screens through TestApp against the in-process controller.
 * Each test checks what the screen shows, the all-zones frames the controller receives and what is
 * written to default.db. Zone models come from the repository, and some tests change them directly
 * to set up a case. Tests that check frames connect first. The last two tests exercise ZoneModel
 * rules without any screen taps.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.Views;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.LocalizationManager;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class ZoneTests
    {
        static ZoneModel Zone(int id) => Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(id);

        /// <summary>
        /// Returns the first element of type T under the main page; First throws when there is
        /// none, which fails the test.
        /// </summary>
        static T Find<T>() where T : Element => Application.Current.MainPage.Descendants().OfType<T>().First();

        /// <summary>
        /// The scroll view's stack holds one ContentView per zone in Id order, so zone 1 is child 0
        /// and zone 8 is child 7.
        /// </summary>
        static Grid Row(int id) => (Grid)((ContentView)((StackLayout)Find<ZonesMainListScroll>().Content).Children[id - 1]).Content;

        /// <summary>
        /// Opens its own connection to default.db, so it sees only what the app has already
        /// written; callers poll it because saves run asynchronously.
        /// </summary>
        static T Stored<T>(TestApp app, string column, int id)
        {
            using var db = new SQLiteConnection(Path.Combine(app.Home, "default.db"));
            return db.ExecuteScalar<T>("select " + column + " from ZoneModel where Id = ?", id);
        }

        // The last all-zones frame of this kind (0 auto, 1 manual, 2 flags) holds this byte for the zone.
        static bool Sent(TestApp app, byte kind, int id, Func<byte, bool> check)
        {
            // The zone's byte comes after the tag byte and the kind byte, at index 2 + id, so zone
            // 1 is f[3]. Polling lets a later frame take the place of an earlier one as the last
            // of its kind.
            return AppRunner.RunUntil(() => app.Received(0x0B).LastOrDefault(f => f[1] == kind) is byte[] f && check(f[2 + id]), TimeSpan.FromSeconds(20));
        }

        static void Connect(TestApp app)
        {
            // DeviceToPc answers the transfer sheet, the wait for Connected allows up to a minute,
            // and Ok dismisses that message.
            app.Connect(Pt41Strings.DeviceToPc);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
        }

        [Fact]
        public void ZoneListShowsStateIconAndTemperatureAndTheKeepingSwitchSendsAndSaves()
        {
            using var app = new TestApp();
            Assert.True(app.Shows("Zone 8"));
            Assert.False(app.Shows("Zone 9"));
            // The controller memory is changed under its lock before connecting, so the data read
            // after connecting carries these values.
            lock (app.Device.Memory)
            {
                var zones = app.Device.Memory.Zones;
                zones[0].CurrentTemp = 22.4;
                zones[1].IsOutputOn = true;
                zones[2].Flags = 0x05;
                zones[3].Flags = 0x21;
                zones[7].HasPumpOrBoiler = true;
                app.Device.Memory.ConnectedZonesCount = 12;
            }
            Connect(app);
            // Counts the frames starting with 0x0C sent so far, as the base for the check at the
            // end.
            var polls = app.Received(0x0C).Count;
            app.WaitFor("22.4°");
            Assert.True(app.Shows("Zone 12"));
            Assert.False(app.Shows("Zone 13"));
            Color StateColour(int id) => Row(id).Children[0].BackgroundColor;
            string Icon(int id) => ((FileImageSource)((Image)Row(id).Children[1]).Source).File;
            // Zone 2, with its output on, shows green, and zone 3, with flags 0x05, shows red;
            // zone 1 has neither and differs from both.
            Assert.Equal(Color.Green, StateColour(2));
            Assert.Equal(Color.Red, StateColour(3));
            Assert.NotEqual(StateColour(1), StateColour(2));
            Assert.NotEqual(StateColour(1), StateColour(3));
            // Flags 0x21 make zone 4 a thermostat, and the pump-or-boiler mark makes zone 8 a
            // boiler and gives it the Boiler name; zone 1 stays a sensor.
            Assert.Equal(new[] { "sensor.png", "thermostat.png", "boiler.png" }, new[] { Icon(1), Icon(4), Icon(8) });
            Assert.Equal(Pt41Strings.Boiler, Zone(8).Name);
            foreach (var id in new[] { 4, 8 })
            {
                Assert.False(((StackLayout)Row(id).Children[2]).Children[1].IsVisible);
                Assert.False(Row(id).Children[3].IsVisible);
            }

            // The keeping switch is tapped by its image file name; the asserts expect the model
            // set, the icon swapped, a flags frame and an auto frame for zone 1, and the value
            // saved.
            app.Tap("attenuationOff.png");
            Assert.True(Zone(1).IsTempManagedByKeepingTemp);
            Assert.True(app.Shows("[attenuationOn.png]"));
            Assert.True(Sent(app, 2, 1, b => (b & 0x80) != 0));
            Assert.True(Sent(app, 0, 1, b => true));
            Assert.True(AppRunner.RunUntil(() => Stored<bool>(app, "IsTempManagedByKeepingTemp", 1), TimeSpan.FromSeconds(10)));

            // A keeping zone opens with its controls disabled; a second tap ends the keeping.
            app.Tap("Zone 1");
            app.WaitFor("[Rename]");
            // A false return means there was no + that could be tapped.
            Assert.False(AppRunner.Tap("+"));
            app.Tap("<");
            app.Tap("attenuationOn.png");
            Assert.False(Zone(1).IsTempManagedByKeepingTemp);
            // Ending the keeping clears bit 0x80 of the zone's flags byte again.
            Assert.True(Sent(app, 2, 1, b => (b & 0x80) == 0));
            // After each switch the zones' state is read again.
            Assert.True(AppRunner.RunUntil(() => app.Received(0x0C).Count == polls + 4, TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void OnlySensorZonesOpenTheirDetailAndZonesWithNoDeviceOnlyInServiceMode()
        {
            using var app = new TestApp();
            // Makes zone 2 a thermostat and gives zone 3 no device before they are tapped.
            Zone(2).ConnectedDevType = ConnectedDeviceType.Thermostat;
            Zone(3).ConnectedDevType = ConnectedDeviceType.None;
            app.Tap("Zone 2");
            app.Tap("Zone 3");
            // Neither tap opened the detail screen, since its Rename button is absent.
            Assert.False(app.Shows("[Rename]"));

            // In service mode a zone with no device opens, and opening it selects its Id as the
            // program.
            ComProtocolConfig.Instance.IsInServiceMode = true;
            app.Tap("Zone 3");
            app.WaitFor("[Rename]");
            Assert.Equal(3, ComProtocolConfig.Instance.SelectedProgramId);
            app.Tap("<");
            app.Tap("Zone 1");
            app.WaitFor("Temperature sensor");
        }

        [Fact]
        public void ZoneDetailSendsTemperaturesModesAndSwitchesAndSaves()
        {
            using var app = new TestApp();
            app.Tap("Zone 1");
            app.WaitFor("[Rename]");
            // The Thermostat option shows only once connected.
            Assert.False(app.Shows(Pt41Strings.Thermostat));
            app.Tap("<");
            Connect(app);
            app.Tap("Zone 1");
            Assert.True(app.Shows(Pt41Strings.Thermostat));

            // + steps by 0.5, so a desired 21.0 becomes 21.5, shown with one decimal.
            var desired = Zone(1).DesiredTemp + 0.5;
            app.Tap("+");
            Assert.Equal(desired, Zone(1).DesiredTemp);
            app.WaitFor(desired.ToString("F1"));
            // The frame is awaited only after the app's timers move on ten seconds; the auto frame
            // carries twice the temperature, so 21.5 is sent as 43.
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(10));
            Assert.True(Sent(app, 0, 1, b => b == desired * 2));
            Assert.True(AppRunner.RunUntil(() => Stored<double>(app, "TemporaryAutoTemp", 1) == desired, TimeSpan.FromSeconds(10)));

            app.Tap(Pt41Strings.Manu);
            Assert.True(Zone(1).IsManuMode);
            var slider = Find<ZoneDetailView>().Descendants().OfType<Slider>().First();
            slider.Value = 25.2;
            ((ISliderController)slider).SendDragCompleted();
            Assert.Equal(25, Zone(1).ManuTemp);
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(10));
            // Manual mode reads as 0x02 in the low two bits of the flags byte, and the manual
            // frame carries 25 doubled, 50.
            Assert.True(Sent(app, 2, 1, b => (b & 0x03) == 0x02));
            Assert.True(Sent(app, 1, 1, b => b == 50));
            Assert.True(AppRunner.RunUntil(() => Stored<double>(app, "ManuTemp", 1) == 25, TimeSpan.FromSeconds(10)));

            // Whatever priority was, it is toggled; the check expects bit 0x10 clear exactly when
            // the zone now has priority, and bit 0x20 set for a thermostat.
            var priority = Zone(1).HasPriority;
            app.Tap(Pt41Strings.Priority);
            Assert.NotEqual(priority, Zone(1).HasPriority);
            app.Tap(Pt41Strings.Thermostat);
            Assert.Equal(ConnectedDeviceType.Thermostat, Zone(1).ConnectedDevType);
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(10));
            Assert.True(Sent(app, 2, 1, b => ((b & 0x10) == 0) == !priority && (b & 0x20) != 0));

            // Switching off sets bit 0x04, saves WasSwitchedOffByUser and leaves no + to tap.
            app.Tap(Pt41Strings.OffSwitchText);
            Assert.True(Zone(1).WasSwitchedOffByUser);
            Assert.True(Sent(app, 2, 1, b => (b & 0x04) != 0));
            Assert.True(AppRunner.RunUntil(() => Stored<bool>(app, "WasSwitchedOffByUser", 1), TimeSpan.FromSeconds(10)));
            Assert.False(AppRunner.Tap("+"));
            // While the zone is off, tapping the first text starting with 06:00 does not bring up
            // Monday.
            var entry = AppRunner.VisibleTexts().First(t => t.StartsWith("06:00"));
            AppRunner.Tap(entry);
            Assert.False(app.Shows("Monday"));

            app.Tap(Pt41Strings.OnSwitchText);
            // Switching back on clears bit 0x04, and the same text then brings up Monday.
            Assert.True(Sent(app, 2, 1, b => (b & 0x04) == 0));
            app.Tap(entry);
            app.WaitFor("Monday");
        }

        [Fact]
        public void RenamePromptsWithTheZoneNameSavesOnOkAndKeepsItOnCancel()
        {
            using var app = new TestApp();
            app.Tap("Zone 2");
            app.Tap(Pt41Strings.Rename);
            // The prompt opens filled with the current name; the typed Kitchen is what OK saves.
            app.WaitFor("Entry: Zone 2");
            AppRunner.Type("Kitchen");
            app.Tap(Pt41Strings.Ok);
            app.WaitFor("Kitchen");
            Assert.True(AppRunner.RunUntil(() => Stored<string>(app, "Name", 2) == "Kitchen", TimeSpan.FromSeconds(10)));

            app.Tap(Pt41Strings.Rename);
            AppRunner.Type("Hall");
            // Cancel leaves Kitchen both on screen and in the database.
            app.Tap(Pt41Strings.Cancel);
            Assert.False(app.Shows("Hall"));
            app.Tap("<");
            app.WaitFor("Kitchen");
            Assert.False(app.Shows("Zone 2"));
            Assert.Equal("Kitchen", Stored<string>(app, "Name", 2));
        }

        [Fact]
        public void ModeAndKeepingSwitchingPickTheDesiredTemperatureAndFlagsRoundTrip()
        {
            using var app = new TestApp();
            var zone = Zone(5);
            var program = zone.ProgramTemp;
            // In auto mode DesiredTemp follows ProgramTemp, so changing ManuTemp does not move it;
            // in manual mode it follows ManuTemp, and writing it writes ManuTemp.
            Assert.Equal(program, zone.DesiredTemp);
            zone.ManuTemp = 24;
            Assert.Equal(program, zone.DesiredTemp);
            zone.IsManuMode = true;
            Assert.Equal(24, zone.DesiredTemp);
            zone.DesiredTemp = 25;
            Assert.Equal(25, zone.ManuTemp);

            // Keeping overrides both modes: DesiredTemp reads KeepingTemp, the range is 3 to 39,
            // and writing 30 leaves ManuTemp at 25. Ending the keeping restores the current mode's
            // value.
            zone.IsTempManagedByKeepingTemp = true;
            Assert.Equal(ComProtocolConfig.Instance.KeepingTemp, zone.DesiredTemp);
            Assert.Equal(new[] { 3.0, 39.0 }, new[] { zone.MinValueForTheZone, zone.MaxValueForTheZone });
            zone.IsManuMode = false;
            Assert.Equal(ComProtocolConfig.Instance.KeepingTemp, zone.DesiredTemp);
            zone.DesiredTemp = 30;
            Assert.Equal(25, zone.ManuTemp);
            zone.IsTempManagedByKeepingTemp = false;
            Assert.Equal(program, zone.DesiredTemp);
            zone.IsManuMode = true;
            Assert.Equal(25, zone.DesiredTemp);

            // Each of these bytes comes back unchanged from GetFlagsByte, but 0x49 comes back as
            // 0x01, so bits 0x48 are dropped.
            foreach (byte flags in new byte[] { 0x01, 0x02, 0x05, 0x11, 0x21, 0x81, 0xB6 })
            {
                zone.LoadDataFromFlagsRespFlags(flags);
                Assert.Equal(flags, zone.GetFlagsByte());
            }
            zone.LoadDataFromFlagsRespFlags(0x49);
            Assert.Equal(0x01, zone.GetFlagsByte());
            // For zone 7, loading 0x20 as tenth-response flags and then 0x21 as flags gives a pump
            // whose flags byte is 0x01.
            var pump = Zone(7);
            pump.LoadDataFromTenthRespFlags(0x20);
            pump.LoadDataFromFlagsRespFlags(0x21);
            Assert.Equal(ConnectedDeviceType.Pump, pump.ConnectedDevType);
            Assert.Equal(0x01, pump.GetFlagsByte());
        }

        [Fact]
        public void PlusMinusAndSliderStopAtTheRangeEnds()
        {
            using var app = new TestApp();
            var zone = Zone(1);
            zone.IsManuMode = true;
            app.Tap("Zone 1");
            app.WaitFor("[Rename]");
            // Starting 0.5 below the top, two taps on + end on TempRangeMax and go no higher; -
            // stops at TempRangeMin the same way.
            zone.ManuTemp = ComProtocolConfig.Instance.TempRangeMax - 0.5;
            app.Tap("+");
            app.Tap("+");
            Assert.Equal(ComProtocolConfig.Instance.TempRangeMax, zone.DesiredTemp);
            zone.ManuTemp = ComProtocolConfig.Instance.TempRangeMin + 0.5;
            app.Tap("-");
            app.Tap("-");
            Assert.Equal(ComProtocolConfig.Instance.TempRangeMin, zone.DesiredTemp);
            // A slider value of 99 is held at TempRangeMax.
            Find<ZoneDetailView>().Descendants().OfType<Slider>().First().Value = 99;
            Assert.Equal(ComProtocolConfig.Instance.TempRangeMax, zone.DesiredTemp);
        }
    }
}
