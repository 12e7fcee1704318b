/*
 * Drives the constants settings page against a simulated controller and checks what reaches the
 * controller's memory, the shared config and the local database. Most tests start with
 * ConnectAndOpenConstants and change controls through Drag or Answer. They then call SendQueued,
 * which advances the timers so queued writes go out and waits, under the device memory lock, for
 * one awaited value. Other values are checked after that wait through Held, under the same lock.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Pt41Device;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SkiasVisuals;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class ConstantsTests
    {
        /// <summary>
        /// Builds a fresh app and lets setUp edit the simulated memory before connecting, so the
        /// read at connect time already sees it. It then connects (over USB only on the desktop),
        /// allows up to 60 s for the connected prompt, dismisses it and opens Settings and then
        /// Constants.
        /// </summary>
        static TestApp ConnectAndOpenConstants(Action<DeviceMemory> setUp = null, bool desktop = false)
        {
            var app = new TestApp(desktop);
            setUp?.Invoke(app.Device.Memory);
            app.Connect(Pt41Strings.DeviceToPc, usb: desktop);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
            app.Tap("Settings");
            app.Tap(Pt41Strings.ConstantsSettings);
            return app;
        }

        // Moves the slider under this label to value and lets go, as a finger would.
        static void Drag(string label, double value)
        {
            // The label sits in a Grid inside a StackLayout, and its slider is the stack's next
            // child; the label must be on screen, so a hidden copy of the same text is skipped.
            var grid = (Grid)Application.Current.MainPage.Descendants().OfType<Label>().First(l => l.Text == label && Shown(l)).Parent;
            var stack = (StackLayout)grid.Parent;
            var slider = (StepSlider<double>)stack.Children[stack.Children.IndexOf(grid) + 1];
            Assert.True(Shown(slider), label + " hidden");
            var inner = (Slider)slider.Content;
            ((ISliderController)inner).SendDragStarted();
            // The inner Slider counts steps from MinValue, so the target becomes a step index:
            // MinValue plus three steps sets it to 3. The drag start and end around it make the
            // control treat this as a finished user drag.
            inner.Value = (value - slider.MinValue) / slider.Step;
            ((ISliderController)inner).SendDragCompleted();
            AppRunner.Pump();
        }

        static bool Shown(Element e)
        {
            // An element counts as shown only if it and every ancestor up to the root are visible;
            // elements that are not VisualElements hide nothing, and a null parent ends the walk
            // as shown.
            return e == null || (!(e is VisualElement v) || v.IsVisible) && Shown(e.Parent);
        }

        /// <summary>
        /// Reads under the same lock that SendQueued's predicate takes on the memory object.
        /// </summary>
        static byte Held(TestApp app, string id)
        {
            lock (app.Device.Memory)
            {
                return app.Device.Memory.Constants[id];
            }
        }

        // Then lets the saves end, which may finish after the sends.
        static void SendQueued(TestApp app, Func<bool> done)
        {
            // 11 s passes the timer that sends queued writes; the predicate is then checked under
            // the memory lock, and the test fails if it is not true within 30 s.
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(11));
            Assert.True(AppRunner.RunUntil(() => { lock (app.Device.Memory) { return done(); } }, TimeSpan.FromSeconds(30)));
            app.Settle();
        }

        // Taps the button and answers its prompt (titled as the button) with typed.
        static void Answer(TestApp app, string button, string typed)
        {
            app.Tap(button);
            // Waiting for Cancel makes sure the prompt is open before typing into it.
            app.WaitFor(Pt41Strings.Cancel);
            Assert.True(AppRunner.Type(typed));
            app.Tap(Pt41Strings.Ok);
        }

        [Fact]
        public void ModeKeepingTempAndRangeGoToTheControllerAndClampZonesAndPrograms()
        {
            using var app = ConnectAndOpenConstants();
            app.Tap(Pt41Strings.SummerMode);
            Drag(Pt41Strings.Downturn, 12.5);
            Drag("Max", 24);
            Drag("Min", 22);
            Assert.False(ComProtocolConfig.Instance.IsNormalNotSummerMode);
            Assert.Equal(12.5, ComProtocolConfig.Instance.KeepingTemp);
            // Summer mode and a 12.5 downturn are expected as PZ 2 and TV 25, and the range 22 to
            // 24 as MN 44 and MX 48, twice the slider values; only MN is awaited because it is the
            // last drag.
            SendQueued(app, () => app.Device.Memory.Constants["MN"] == 44);
            Assert.Equal(2, Held(app, "PZ"));
            Assert.Equal(25, Held(app, "TV"));
            Assert.Equal(48, Held(app, "MX"));

            // The zones (manual 21) and programs (21 and 18) came from the controller: all rise to 22,
            // are stored and go back to it.
            var zone = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(1);
            Assert.Equal(22, zone.ManuTemp);
            Assert.All(zone.DayDatas.SelectMany(d => d.TimeTemperatureEntryes), e => Assert.Equal(22, e.Temperature));
            // Waits until both zone index 0's manual temperature and a program entry of zone index
            // 31 on day 6 reach 22, so both the manual values and the programs have arrived.
            SendQueued(app, () => app.Device.Memory.Zones[0].ManuTemp == 22 && app.Device.Memory.Zones[31].Temps[6, 1] == 22);
            using var db = new SQLiteConnection(Path.Combine(app.Home, "default.db"));
            // Opens the app's database file directly, so the check covers what was stored and not
            // only the models in memory.
            Assert.Equal(0, db.Table<TimeTemperatureEntryModel>().Count(e => e.Temperature < 22));
        }

        [Fact]
        public void ServiceModeRegulationCorrectionValveHysteresisAndClipGoToTheController()
        {
            using var app = ConnectAndOpenConstants();
            // With the simulated memory left as it is, the app starts in service mode, unlike
            // PasswordsAndServiceMode, which sets a service password first.
            Assert.True(ComProtocolConfig.Instance.IsInServiceMode);
            Drag("Hysteresis", 1.5);
            Drag("Min. time", 7);
            SendQueued(app, () => app.Device.Memory.Constants["HM"] == 7);
            // The 1.5 hysteresis is held as 3.
            Assert.Equal(3, Held(app, "HT"));

            // Choosing PI turns hysteresis regulation off, which reaches the controller as HT 0
            // before the PI sliders move.
            app.Tap("PI");
            Assert.False(ComProtocolConfig.Instance.IsHysteresisSelected);
            SendQueued(app, () => app.Device.Memory.Constants["HT"] == 0);
            Drag("PI interval", 15);
            Drag("PI band", 2.5);
            Drag(Pt41Strings.TempCorrection, -1.5);
            Drag(Pt41Strings.HysteresisValveBoiler, 3);
            app.Tap(Pt41Strings.ClipAccordingCurrentUnit);
            Assert.True(Pt41Config.Instance.IsClipAccordingCurrentActive);
            // Waits on the clip flag as the last change. After it, PI 15 is held as is, the 2.5
            // band as 5, valve hysteresis 3 as 6, and the −1.5 correction as −15, which the
            // unchecked cast turns into the byte 241.
            SendQueued(app, () => app.Device.Memory.Constants["NR"] == 'A');
            Assert.Equal(15, Held(app, "PI"));
            Assert.Equal(5, Held(app, "PB"));
            Assert.Equal(unchecked((byte)-15), Held(app, "TC"));
            Assert.Equal(6, Held(app, "HV"));
        }

        [Fact]
        public void PasswordsAndServiceMode()
        {
            // string.CopyTo writes the four characters of the service password into the memory's
            // char array before connecting.
            using var app = ConnectAndOpenConstants(m => "4321".CopyTo(0, m.ServicePassword, 0, 4));
            Assert.False(ComProtocolConfig.Instance.IsInServiceMode);
            // With a service password set, the app starts outside service mode and hides the
            // service-only controls.
            Assert.False(app.Shows("Hysteresis") || app.Shows(Pt41Strings.TempCorrection) || app.Shows(Pt41Strings.ClipAccordingCurrentUnit));
            Answer(app, Pt41Strings.ChangePassword, "12ab");
            // The controller holds the user password padded with spaces to six characters, so the
            // four typed characters compare with two trailing spaces.
            SendQueued(app, () => new string(app.Device.Memory.Password) == "12ab  ");

            // A wrong service password shows the error and keeps service mode off.
            Answer(app, Pt41Strings.EnterServiceMode, "4322");
            app.WaitFor(Pt41Strings.Error);
            app.Tap(Pt41Strings.Ok);
            Assert.False(ComProtocolConfig.Instance.IsInServiceMode);
            // The right password opens service mode and the service controls appear.
            Answer(app, Pt41Strings.EnterServiceMode, "4321");
            app.WaitFor("Hysteresis");
            Assert.True(ComProtocolConfig.Instance.IsInServiceMode);

            Answer(app, Pt41Strings.ChangeServicePassword, "9876");
            SendQueued(app, () => new string(app.Device.Memory.ServicePassword) == "9876");
        }

        [Fact]
        public void FactoryResetOnTheDesktopOverUsbAsksAndOnlyYesSendsIt()
        {
            // The page was built before the connect, so the button must appear with the connection.
            using var app = new TestApp(desktop: true);
            // MX is preset to 50, so a change to 60 later can only come from the reset.
            app.Device.Memory.Constants["MX"] = 50;
            app.Tap("Settings");
            app.Tap(Pt41Strings.ConstantsSettings);
            // Without a connection the reset button is hidden; the tap on < returns to the root
            // before connecting.
            Assert.False(app.Shows(Pt41Strings.FactoryResetButtonText));
            app.Tap("<");
            app.Connect(Pt41Strings.DeviceToPc, usb: true);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
            app.Tap("Settings");
            app.Tap(Pt41Strings.ConstantsSettings);
            app.Tap(Pt41Strings.Execute);
            app.WaitFor(Pt41Strings.FactoryResetConfirmText);
            app.Tap(Pt41Strings.Cancel);
            // Cancel leaves no factory-reset message in the app's task queue.
            Assert.DoesNotContain(((Pt41Lib.App)Application.Current).AppsTasksToBeDone, m => m is Pt41Lib.MsgRsps.FactoryResetMsgResp);

            app.Tap(Pt41Strings.Execute);
            app.Tap(Pt41Strings.Ok);
            SendQueued(app, () => app.Device.Memory.Constants["MX"] == 60);
            // Exactly one frame of this type reached the controller, so the cancelled attempt sent
            // nothing.
            Assert.Single(app.Received(0x12));
        }

        [Fact]
        public void MoreConfigurationsShowsItsToastAndThePickerAtTheNextStart()
        {
            using var app = new TestApp();
            app.Tap("Settings");
            app.Tap(Pt41Strings.ConstantsSettings);
            // Without a connection, neither the password button nor the reset button is offered.
            Assert.False(app.Shows(Pt41Strings.ChangePassword));
            Assert.False(app.Shows(Pt41Strings.FactoryResetButtonText));
            app.Tap(Pt41Strings.UseMoreConfigs);
            app.WaitFor(Pt41Strings.MoreConfigsEnabledText);
            Assert.True(SharedConfig.Instance.IsMoreConfigsEnabled);
            app.Tap(Pt41Strings.Ok);

            // Restarts the app on the same device port; the config picker at start shows the flag
            // outlived the restart.
            AppRunner.Start(false, app.Device.Port);
            app.WaitFor(Pt41Strings.ChooseConfig);
        }

        [Fact]
        public void DeviceToPcShowsTheControllersConstants()
        {
            using var app = ConnectAndOpenConstants(m =>
            {
                m.Constants["TV"] = 25; m.Constants["PZ"] = 2; m.Constants["MN"] = 30; m.Constants["MX"] = 56; m.Constants["HT"] = 3;
                m.Constants["HM"] = 7; m.Constants["TC"] = 0xF1; m.Constants["HV"] = 5; m.Constants["NR"] = (byte)'A';
                m.Constants["PI"] = 15; m.Constants["PM"] = 4; m.Constants["PB"] = 5;
            });
            // Each text is how a preset raw value displays. TV 25 shows as 12.5°, MN 30 and MX 56
            // as 15.0° and 28.0°, and HT 3 as 1.5°. TC 0xF1, read as the signed byte −15, shows as
            // −1.5°, and NR 'A' as the switch on.
            foreach (var text in new[] { "12.5°", "15.0°", "28.0°", "1.5°", "7 min", "-1.5°", "2.5 min", "Switch: on" })
            {
                app.WaitFor(text);
            }
            Assert.False(ComProtocolConfig.Instance.IsNormalNotSummerMode);
            Assert.True(ComProtocolConfig.Instance.IsHysteresisSelected);
            // PB 5 is read back as a 2.5 bandwidth, while the PI interval 15 and PM 4 are taken as
            // they are.
            Assert.Equal(new[] { 15.0, 4, 2.5 }, new[] { ComProtocolConfig.Instance.PiIntervalLength, ComProtocolConfig.Instance.MinMinutesNumberPi, ComProtocolConfig.Instance.PiBandwidth });
        }

        [Fact]
        public void BelowFirmware18_3TheKeepingTemperatureIsNeitherReadNorSent()
        {
            // Firmware minor 2 is below the version in the test's name, so TV 25 is not read and
            // the keeping temperature stays at 10.
            using var app = ConnectAndOpenConstants(m => { m.FirmwareMinor = 2; m.Constants["TV"] = 25; });
            Assert.Equal(10, ComProtocolConfig.Instance.KeepingTemp);
            app.Tap(Pt41Strings.SummerMode);
            Drag(Pt41Strings.Downturn, 12.5);
            SendQueued(app, () => app.Device.Memory.Constants["PZ"] == 2);
            // PZ 2 shows the mode change was sent, yet none of the received 'T' frames carries V
            // as its second byte.
            Assert.DoesNotContain(app.Received((byte)'T'), f => f[1] == 'V');
        }
    }
}
