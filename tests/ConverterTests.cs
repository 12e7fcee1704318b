/*
 * Walks the network configuration screens against a simulated converter over USB, checking the
 * converter frames the app sends, in order, and the constants the converter ends up holding.
 * OpenNetworkConfiguration seeds the converter's networks and type before opening the page. The
 * tests then pick Wi-Fi, an access point or Ethernet and end with Finish, which waits out the
 * queued address read and the disconnect prompts. A frame count taken before an action lets a test
 * compare only what that action sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Host;
using Pt41Lib.Data;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class ConverterTests
    {

        // Settings, Network configuration, OK: the app connects over USB to the converter, which reports type and firmware 7.
        static TestApp OpenNetworkConfiguration(WifiEtherConfig.PreDeviceType type, params string[] networks)
        {
            var app = new TestApp(desktop: true);
            lock (app.Device.Memory)
            {
                networks.ToList().ForEach(app.Device.Memory.Converter.AddNetwork);
                // Constant 11 carries the device type in its first byte and the firmware number,
                // 7, in its second; the Ethernet test reads the 7 back.
                app.Device.Memory.Converter.Constants[11] = new byte[] { (byte)type, 7, 0, 0 };
            }
            app.Tap("Settings");
            app.Tap(Pt41Strings.NetworkConfiguration);
            app.Tap(Pt41Strings.Ok);
            return app;
        }

        // The converter frames received from the index on, as "op n" (e.g. "S9", "X4").
        static List<string> Frames(TestApp app, int from = 0)
        {
            lock (app.Device.Memory)
            {
                // Only frames starting with C count; the second byte becomes a character and the
                // third its number, so the bytes 'S' and 9 give "S9".
                return app.Device.Handler.Received.Where(f => f[0] == 'C').Skip(from).Select(f => (char)f[1] + f[2].ToString()).ToList();
            }
        }

        static string Text(TestApp app, byte constant)
        {
            lock (app.Device.Memory)
            {
                // Constants are fixed-size byte arrays, so trailing zero bytes are cut off before
                // comparing with typed text.
                return Encoding.UTF8.GetString(app.Device.Memory.Converter.Constants[constant]).TrimEnd('\0');
            }
        }

        static bool Shown(Element e) => e == null || (!(e is VisualElement v) || v.IsVisible) && Shown(e.Parent);

        // The entry beside the label (the advanced settings' rows).
        static void Enter(string label, string text) => Application.Current.MainPage.LogicalChildren
            .SelectMany(c => c.Descendants()).OfType<Grid>().Where(Shown)
            .First(g => g.Children.OfType<Label>().Any(l => l.Text == label)).Children.OfType<Entry>().Single().Text = text;

        static WebModels.DeviceModelBase SelectedDevice() => ((Pt41Lib.App)Application.Current).AppWidthDataBaseNotGeneric.SelectedDevice;

        // Connected, then the addresses are read, the app disconnects and asks to unplug the cable.
        static void Finish(TestApp app)
        {
            app.WaitFor(Pt41Strings.Connected, 30);
            app.Tap(Pt41Strings.Ok);
            // The address read is queued: it goes out with the 10 s timer.
            Assert.True(AppRunner.RunUntil(() =>
            {
                // Timers advance 10 s per round inside the loop until the disconnect prompt shows,
                // so the read goes out however many rounds it takes, within 30 s.
                AppRunner.AdvanceTimers(TimeSpan.FromSeconds(10));
                return app.Shows(Pt41Strings.Disconnected);
            }, TimeSpan.FromSeconds(30)));
            app.Tap(Pt41Strings.Ok);
            app.WaitFor(Pt41Strings.DisconnectUsbCable);
            // After the unplug prompt, the converter no longer counts as connected.
            Assert.False(WifiEtherConfig.Instance.IsWifiEtherDeviceConnected);
            app.Tap(Pt41Strings.Ok);
            app.WaitFor("Zone 1");
        }

        [Fact]
        public void WifiScansPicksANetworkConnectsInOrderAndReadsTheAddressesBack()
        {
            using var app = OpenNetworkConfiguration(WifiEtherConfig.PreDeviceType.dtUsbWifi, "Home:3:secret", "Cafe:0");
            app.WaitFor("Ethernet");
            app.Tap(Pt41Strings.Wifi);
            // Moves past the queued timer before asking for the scan, whose S1 frame must then be
            // present.
            AppRunner.AdvanceTimers(TimeSpan.FromSeconds(10));
            app.Tap(Pt41Strings.ActualiseNetworkList);
            Assert.Contains("S1", Frames(app));
            app.WaitFor("Cafe");
            app.Tap(Pt41Strings.Ok);
            app.Tap("Home");
            app.Tap(Pt41Strings.Confirm);
            app.WaitFor(Pt41Strings.StartApMode);
            // Confirming the chosen network writes its name to constant 9 and the 3 given with
            // Home to constant 8.
            Assert.Equal("Home", Text(app, 9));
            lock (app.Device.Memory)
            {
                Assert.Equal(3, app.Device.Memory.Converter.Constants[8][0]);
            }

            // Counts frames before the password, so the expected order below covers only the
            // connect.
            int sent = Frames(app).Count;
            Assert.True(AppRunner.Type("secret"));
            app.Tap(Pt41Strings.Connect);
            Finish(app);
            // The whole sequence must match exactly, including S7 before S6 and the closing X2, X4
            // and X7.
            Assert.Equal(new[] { "S1", "S2", "S3", "S4", "S5", "S7", "S6", "S8", "S9", "S10", "X2", "X4", "X7" }, Frames(app, sent));
            Assert.Equal("secret", Text(app, 10));
            // DHCP: the converter took the lease, and the app now reaches the device there.
            Assert.Equal("127.0.0.1", WifiEtherConfig.Instance.IpAddress);
            Assert.Equal("255.0.0.0", WifiEtherConfig.Instance.Mask);
            // The stored device list now holds the leased address too.
            Assert.Contains(Pt41SpecificData.GetInstance().UsedDevicesRepositoryBase.GetAll(), d => d.IpAddress == "127.0.0.1");
            Assert.True(WifiEtherConfig.Instance.IsConnectedToWifiNetwork);
        }

        [Fact]
        public void TypedSsidWrongPasswordShowsAnErrorAndAccessPointModeSendsTheConvertersOwnNetwork()
        {
            using var app = OpenNetworkConfiguration(WifiEtherConfig.PreDeviceType.Pt41, "Home:3:secret");
            app.WaitFor(Pt41Strings.ActualiseNetworkList);
            // A Pt41 converter type hides the Ethernet choice.
            Assert.False(app.Shows("Ethernet"));

            // An empty SSID changes nothing: Confirm stays disabled.
            app.Tap(Pt41Strings.SetSSIDOfNetwork);
            app.Tap(Pt41Strings.Ok);
            Assert.Null(WifiEtherConfig.Instance.Ssid);
            // AppRunner.Tap returns false when the button cannot be tapped.
            Assert.False(AppRunner.Tap(Pt41Strings.Confirm));
            app.Tap(Pt41Strings.SetSSIDOfNetwork);
            Assert.True(AppRunner.Type("Home"));
            app.Tap(Pt41Strings.Ok);
            app.Tap(Pt41Strings.Confirm);
            app.WaitFor(Pt41Strings.StartApMode);

            int sent = Frames(app).Count;
            Assert.True(AppRunner.Type("wrong"));
            app.Tap(Pt41Strings.Connect);
            // A wrong password ends in an error after X4 with no X7, and the converter stays
            // connected, so the user can try again.
            app.WaitFor(Pt41Strings.Error, 30);
            Assert.Equal("X4", Frames(app).Last());
            Assert.DoesNotContain("X7", Frames(app, sent));
            Assert.True(WifiEtherConfig.Instance.IsWifiEtherDeviceConnected);
            app.Tap(Pt41Strings.Ok);

            sent = Frames(app).Count;
            // Access point mode sends X3 instead of X4 and stores the app's own AP name and
            // password in constants 9 and 10.
            app.Tap(Pt41Strings.StartApMode);
            Finish(app);
            Assert.Contains("X3", Frames(app, sent));
            Assert.DoesNotContain("X4", Frames(app, sent));
            Assert.Equal(WifiEtherConfig.Instance.ApModeSSID, Text(app, 9));
            Assert.Equal(WifiEtherConfig.Instance.ApModePassword, Text(app, 10));
        }

        [Fact]
        public void EthernetAdvancedSettingsLoadSaveTestThenConnectTakesTheStaticAddresses()
        {
            using var app = OpenNetworkConfiguration(WifiEtherConfig.PreDeviceType.dtUsbWifi);
            app.WaitFor("Ethernet");
            // The firmware number comes from the second byte seeded in constant 11.
            Assert.Equal(7, WifiEtherConfig.Instance.WifiEtherFirmwareNumber);
            app.Tap(Pt41Strings.NetworkConfiguration);
            lock (app.Device.Memory)
            {
                // 0x17 and 0x70 read big-endian give 0x1770, which is 6000, the port shown after
                // Load.
                app.Device.Memory.Converter.Constants[7] = new byte[] { 0x17, 0x70, 0, 0 };
            }
            app.Tap("Load");
            app.WaitFor("Entry: 6000");
            // The port is read first: let the load end, or its address reply overwrites the addresses typed below.
            app.Settle();
            Assert.Equal(6000, SelectedDevice().PortNumber);

            // Choosing static IP makes the save write 0 into the first byte of constant 6.
            Assert.True(AppRunner.Tap("Static IP"));
            Enter("IP", "127.0.0.2");
            Enter("Mask", "255.0.0.0");
            Enter("Gateway", "127.0.0.1");
            Enter("DNS", "127.0.0.1");
            app.Tap("Save");
            app.WaitFor(Pt41Strings.Ok);
            lock (app.Device.Memory)
            {
                var converter = app.Device.Memory.Converter;
                Assert.Equal(new byte[] { 127, 0, 0, 2 }, converter.Constants[2]);
                Assert.Equal(new byte[] { 255, 0, 0, 0 }, converter.Constants[3]);
                // Each typed address is stored as four bytes, and one EEPROM write covers the
                // whole save.
                Assert.Equal(0, converter.Constants[6][0]);
                Assert.Equal(1, converter.EepromWrites);
            }
            app.Tap(Pt41Strings.Ok);
            app.Tap("Test");
            app.WaitFor(Pt41Strings.Connected);
            // The Test button's check sends X1 as its last frame.
            Assert.Equal("X1", Frames(app).Last());
            app.Tap(Pt41Strings.Ok);

            // Back to the root; Network configuration again goes straight to the choice, still connected.
            app.Tap("<");
            app.Tap("Settings");
            app.Tap(Pt41Strings.NetworkConfiguration);
            app.Tap(Pt41Strings.Ok);
            app.WaitFor(Pt41Strings.Wifi);
            int sent = Frames(app).Count;
            app.Tap("Ethernet");
            Finish(app);
            var frames = Frames(app, sent);
            Assert.Equal("S1", frames.First());
            // The Ethernet connect starts with S1 and ends with X2, X5 and X7, and the static
            // address typed earlier becomes both the app's address and the selected device's
            // address.
            Assert.Equal(new[] { "X2", "X5", "X7" }, frames.TakeLast(3));
            Assert.Equal("127.0.0.2", WifiEtherConfig.Instance.IpAddress);
            Assert.Equal("127.0.0.2", SelectedDevice().IpAddress);
        }
    }
}
