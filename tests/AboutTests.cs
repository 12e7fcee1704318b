using System;
using System.IO;
using System.Linq;
using Host;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.LocalizationManager;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class AboutTests
    {
        /// <summary>
        /// Zone ids are 1-based, so Zone(7) is the zone the controller keeps in Zones[6].
        /// </summary>
        static ZoneModel Zone(int id) => Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(id);

        /// <summary>
        /// Takes the first visible Picker in the main page's tree. The test relies on the language
        /// picker being the only visible one, or at least the first.
        /// </summary>
        static Picker LanguagePicker() => Application.Current.MainPage.LogicalChildren
            .SelectMany(c => c.Descendants()).OfType<Picker>().First(p => p.IsVisible);

        /// <summary>
        /// Opens its own SQLite connection and disposes it after the read, so the check sees what
        /// the app has written to the file rather than what its repositories hold in memory.
        /// </summary>
        static T Stored<T>(string file, Func<SQLiteConnection, T> read)
        {
            using var db = new SQLiteConnection(file);
            return read(db);
        }

        [Fact]
        public void AboutShowsTheDeviceAndAPickedLanguageRenamesBoilersAndPumpsAndStays()
        {
            using var app = new TestApp();
            // FrameHandler.Handle locks the same Memory object, so these edits cannot interleave
            // with a frame being handled.
            lock (app.Device.Memory)
            {
                app.Device.Memory.Zones[6].HasPumpOrBoiler = true;
                app.Device.Memory.Zones[7].HasPumpOrBoiler = true;
                app.Device.Memory.FirmwareMajor = 19;
                app.Device.Memory.FirmwareMinor = 4;
                app.Device.Memory.UniqueIdentifier = 0xABCD;
            }
            app.Connect(Pt41Strings.DeviceToPc);
            app.WaitFor(Pt41Strings.Connected, 60);
            app.Tap(Pt41Strings.Ok);
            Assert.Equal("Pump", Zone(7).Name);
            Assert.Equal("Boiler", Zone(8).Name);

            app.Tap(Pt41Strings.SettingsHeader);
            app.Tap(Pt41Strings.AboutDevice);
            app.WaitFor("FW 19.4");
            // 0xABCD is 43981 in decimal. The firmware bytes 19 and 4 above give "FW 19.4".
            app.WaitFor("ID 43981");
            var picker = LanguagePicker();
            Assert.Equal(new[] { "English", "Česky", "Polski", "Deutsch" }, picker.ItemsSource.Cast<string>());
            Assert.Equal(0, picker.SelectedIndex);

            picker.SelectedIndex = 1;
            app.WaitFor("Jazyk byl změněn");
            Assert.Equal(1, SharedConfig.Instance.LanguageIndex);
            Assert.Equal("Čerpadlo", Zone(7).Name);
            Assert.Equal("Kotel", Zone(8).Name);
            Assert.Equal("Zone 1", Zone(1).Name);
            var reserved = Path.Combine(app.Home, "reserved.db");
            var config = Path.Combine(app.Home, "default.db");
            // The saves to the two files are not awaited by the test, so the three reads are
            // retried until they all match or 10 seconds pass.
            Assert.True(AppRunner.RunUntil(() =>
                Stored(reserved, db => db.Table<SharedConfig>().First().LanguageIndex) == 1 &&
                Stored(config, db => db.Find<ZoneModel>(8).Name) == "Kotel" &&
                Stored(config, db => db.Find<ZoneModel>(7).Name) == "Čerpadlo", TimeSpan.FromSeconds(10)));

            // Texts built from now on are Czech: a view opened for the first time and the day
            // names of the program view.
            app.Tap("<");
            app.Tap("Zone 1");
            app.WaitFor("Teplotní čidlo");
            // 06:00 at 21.0 is zone 1's first default Monday entry, so tapping it opens the
            // program view with its day names.
            app.Tap("06:00 21.0");
            app.WaitFor("pondělí");

            // After a restart the whole app is Czech and the picker shows the language in use.
            app.Start(home: app.Home);
            app.WaitFor("Aktuální");
            app.Tap("Nastavení");
            app.Tap("O zařízení");
            Assert.Equal(1, LanguagePicker().SelectedIndex);
        }
    }
}
