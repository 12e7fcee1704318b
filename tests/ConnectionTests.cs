using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.LocalizationManager;
using Xunit;

namespace Pt41Tests
{
    public class ConnectionTests
    {
        /// <summary>
        /// Zone ids are 1-based, so Zone(1) is the controller's Zones[0].
        /// </summary>
        static ZoneModel Zone(int id) => Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(id);

        [Fact]
        public void DeviceToPcReadsTheControllerThenDisconnectEndsTheConfiguration()
        {
            using var app = new TestApp();
            lock (app.Device.Memory)
            {
                app.Device.Memory.Zones[0].ManuTemp = 23.5;
                // Temps[0, 0] is the first Monday entry of zone 3, read back as the first entry of
                // its first DayData.
                app.Device.Memory.Zones[2].Temps[0, 0] = 19.5;
            }
            app.Connect(Pt41Strings.DeviceToPc);
            app.WaitFor(Pt41Strings.Connected, 60);
            Assert.Equal(23.5, Zone(1).ManuTemp);
            Assert.Equal(19.5, Zone(3).DayDatas.First().TimeTemperatureEntryes.First().Temperature);
            Assert.True(ComProtocolConfig.Instance.IsAnyDeviceConnected);

            app.Tap(Pt41Strings.Ok);
            app.Tap(Pt41Strings.Connect);
            app.WaitFor(Pt41Strings.Disconnected, 30);
            // Disconnecting must have sent the counter read (0x10) and the end of configuration
            // (0x11).
            Assert.NotEmpty(app.Received(0x10));
            Assert.NotEmpty(app.Received(0x11));
            Assert.False(ComProtocolConfig.Instance.IsAnyDeviceConnected);
        }

        [Fact]
        public void PcToDeviceLeavesTheAppsValuesInTheController()
        {
            using var app = new TestApp();
            lock (app.Device.Memory)
            {
                // The controller starts with 30, but after PC to Device it must hold the app's
                // value instead.
                app.Device.Memory.Zones[0].ManuTemp = 30;
            }
            app.Connect(Pt41Strings.PcToDevice);
            app.WaitFor(Pt41Strings.Connected, 60);
            lock (app.Device.Memory)
            {
                Assert.Equal(Zone(1).ManuTemp, app.Device.Memory.Zones[0].ManuTemp);
            }
        }

        [Fact]
        public void ConnectionErrorsClearTheFlagsAndTheAppKeepsRunning()
        {
            using var app = new TestApp();
            // Port 0 lets the system choose a free port; once the listener stops, nothing listens
            // there, so the connect fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            app.Connect(null, closedPort);
            Assert.True(AppRunner.RunUntil(() => !app.Shows(Pt41Strings.Connecting), TimeSpan.FromSeconds(30)));
            Assert.False(ComProtocolConfig.Instance.IsAnyDeviceConnected);

            // A wrong password typed in the connect dialog ends in the error dialog; the right one connects.
            lock (app.Device.Memory)
            {
                "12ab  ".CopyTo(0, app.Device.Memory.Password, 0, 6);
            }
            app.Connect(null, password: "12");
            app.WaitFor("The device refused the password.", 60);
            Assert.False(app.Shows(Pt41Strings.Connected));
            Assert.False(ComProtocolConfig.Instance.IsAnyDeviceConnected);
            app.Tap(Pt41Strings.Ok);

            // A controller that stops answering: the next poll fails, the flags clear.
            app.Connect(Pt41Strings.DeviceToPc, password: "12ab");
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
            app.Device.Stop();
            // After Stop nothing answers, so moving timers 46 seconds ahead brings the next poll,
            // which fails.
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(46));
            Assert.True(AppRunner.RunUntil(() => !ComProtocolConfig.Instance.IsAnyDeviceConnected, TimeSpan.FromSeconds(60)));
            app.Tap(Pt41Strings.Ok);
            // Tapping Settings afterwards shows the app still responds after the failure.
            app.Tap("Settings");
        }

        [Fact]
        public void PollingShowsNewTemperaturesAndTheTenMinuteCheckSendsAutoTemperatures()
        {
            using var app = new TestApp();
            app.Connect(Pt41Strings.DeviceToPc);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
            lock (app.Device.Memory)
            {
                // 25.3 is sent as whole degrees 25 (sub 4) and tenths 3 (sub 5), which the view
                // must show as "25.3°".
                app.Device.Memory.Zones[0].CurrentTemp = 25.3;
            }
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(46));
            app.WaitFor("25.3°", 30);

            // Counts the auto-temperature sends so far; moving 11 minutes ahead must add at least
            // one.
            var autoSends = app.Received(0x0B).Count(f => f[1] == 0);
            AppRunner.AdvanceTimers(TimeSpan.FromMinutes(11));
            Assert.True(AppRunner.RunUntil(() => app.Received(0x0B).Count(f => f[1] == 0) > autoSends, TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void DesktopConnectsOverUsbInServiceMode()
        {
            using var app = new TestApp(desktop: true);
            app.Connect(Pt41Strings.DeviceToPc, usb: true);
            app.WaitFor(Pt41Strings.Connected, 60);
            Assert.True(ComProtocolConfig.Instance.IsUsbConnected);
            Assert.True(ComProtocolConfig.Instance.IsInServiceMode);
            // The Param bytes of the 'H','E' frames in order; 0 first starts the USB session, then
            // 1.
            var enables = app.Device.Handler.Received.Where(f => f[0] == 'H' && f[1] == 'E').Select(f => f[2]).ToList();
            Assert.Equal(new byte[] { 0, 1 }, enables);
        }
    }
}
