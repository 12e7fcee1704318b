/*
 * Tests the configurations view, where each configuration is a .db file in the app's HOME. Both
 * default.db and reserved.db are names the app refuses for a configuration. StartWithConfigs
 * switches the option on and starts the app again against the same controller port. The helpers
 * then open a row's menu by tapping its image and answer name prompts by typing. The tests cover
 * adding and opening, renaming and deleting, desktop import and export through
 * AppRunner.FileDialogs, and Android import with the storage permission. Dispose clears the static
 * selection after each test.
 */
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.OS;
using Host;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.Views;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.QuamemexModels;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Pt41Tests
{
    public class ConfigsTests : System.IDisposable
    {
        // The chosen configuration is static; a later start in this process has chosen none.
        public void Dispose()
        {
            // xUnit calls Dispose after each test because the class implements IDisposable, so one
            // test's chosen configuration cannot leak into the next.
            ConfigurationsManager.SelectedConfig = null;
        }

        // A first start makes reserved.db; "Use more configurations" is switched on, and the
        // app starts again in the same HOME, showing the configurations.
        static TestApp StartWithConfigs(bool desktop = false)
        {
            var app = new TestApp(desktop);
            app.Tap("Settings");
            app.Tap("Device constants");
            app.Tap("Use more configurations");
            app.Tap("OK");
            AppRunner.Start(desktop, app.Device.Port);
            app.WaitFor("Choose configuration");
            return app;
        }

        static void Prompt(TestApp app, string name)
        {
            // Waiting for Cancel makes sure the name prompt is open before typing; Assert.True
            // requires Type to report that it typed.
            app.WaitFor("Cancel");
            Assert.True(AppRunner.Type(name));
            app.Tap("OK");
        }

        static void Edit(TestApp app, string name)
        {
            app.WaitFor(name);
            // The row is the StackLayout holding the label with the configuration's name; its
            // first Image is the one whose tap brings up the Rename, Delete and Export choices.
            var row = (StackLayout)View(app).Descendants().OfType<Label>().First(l => l.Text == name).Parent;
            var image = row.Children.OfType<Image>().First();
            // The recognizer is fired directly, and Pump then runs the UI work the tap queued.
            image.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(image);
            AppRunner.Pump();
        }

        static ConfigsView View(TestApp app)
        {
            // First throws if no ConfigsView is in the main page's grid, which ends the test at
            // once.
            return ((Pt41Lib.App)Application.Current).MainPageInstance.ViewsGrid.Children.OfType<ConfigsView>().First();
        }

        static void ShowsError(TestApp app, string text)
        {
            app.WaitFor(text);
            app.Tap("OK");
        }

        [Fact]
        public void AddMakesConfigurationAndOpeningItLoadsItsOwnZones()
        {
            using var app = StartWithConfigs();
            // Renames zone 1 only in default.db, so seeing no "Kitchen" after opening "site" shows
            // the zones are loaded from site.db.
            using (var db = new SQLiteConnection(Path.Combine(app.Home, "default.db")))
            {
                db.Execute("UPDATE ZoneModel SET Name = ? WHERE Id = 1", "Kitchen");
            }
            Assert.True(app.Shows("default"));
            app.Tap("Add");
            Prompt(app, "site");
            app.WaitFor("site");
            // A device stored in the configuration under another name must not rename it.
            using (var db = new SQLiteConnection(Path.Combine(app.Home, "site.db")))
            {
                // site.db gets a device named "old" before it is opened; the assertion on
                // SelectedDevice below then requires the configuration's name, "site".
                db.CreateTable<DeviceDataInDbModel>();
                db.Insert(new DeviceDataInDbModel { Name = "old" });
            }

            app.Tap("site");
            app.WaitFor("Zone 1");
            Assert.False(app.Shows("Kitchen"));
            Assert.Equal("site", ConfigurationsManager.SelectedConfig.Name);
            // Settle lets pending app work finish before SelectedDevice is read.
            app.Settle();
            Assert.Equal("site", Pt41SpecificData.GetInstance().AppWidthDataNotGen.SelectedDevice.Name);
            using (var db = new SQLiteConnection(Path.Combine(app.Home, "site.db")))
            {
                // 32 matches DeviceMemory.ZonesCount: opening the configuration filled site.db
                // with a row for each zone.
                Assert.Equal(32, db.Table<ZoneModel>().Count());
            }
        }

        [Fact]
        public void RenameRefusesWrongNamesAndDeleteRemovesOnlyOnOk()
        {
            using var app = StartWithConfigs();
            app.Tap("Add");
            Prompt(app, "site");
            // Tries an empty name and the two reserved file names; each must end in the error
            // dialog.
            foreach (var wrong in new[] { "", "default", "reserved" })
            {
                Edit(app, "site");
                app.Tap("Rename");
                Prompt(app, wrong);
                ShowsError(app, "Wrong configuration name");
            }
            app.Tap("Add");
            Prompt(app, "default");
            ShowsError(app, "Wrong configuration name");
            // The refused Add left the existing site.db in place.
            Assert.True(File.Exists(Path.Combine(app.Home, "site.db")));

            Edit(app, "site");
            app.Tap("Rename");
            Prompt(app, "north");
            app.WaitFor("north");
            // Renaming moves the file: site.db is gone and north.db exists.
            Assert.False(File.Exists(Path.Combine(app.Home, "site.db")));
            Assert.True(File.Exists(Path.Combine(app.Home, "north.db")));

            Edit(app, "north");
            app.Tap("Delete");
            app.WaitFor("Delete configuration north?");
            // Cancel must keep the file; only the second attempt, answered with OK, removes it.
            app.Tap("Cancel");
            Assert.True(File.Exists(Path.Combine(app.Home, "north.db")));
            Edit(app, "north");
            app.Tap("Delete");
            app.WaitFor("Delete configuration north?");
            app.Tap("OK");
            // The row may leave the list a little later, so the check is retried for up to 5
            // seconds.
            Assert.True(AppRunner.RunUntil(() => !app.Shows("north"), System.TimeSpan.FromSeconds(5)));
            Assert.False(File.Exists(Path.Combine(app.Home, "north.db")));
        }

        [Fact]
        public void DesktopImportsWithoutOverwritingAndExportsToPickedPlace()
        {
            using var app = StartWithConfigs(desktop: true);
            var outside = Directory.CreateTempSubdirectory("pt41out").FullName;
            // A three-byte default.db outside HOME lets the test show that importing a file named
            // like an existing configuration does not overwrite it.
            File.WriteAllBytes(Path.Combine(outside, "default.db"), new byte[] { 1, 2, 3 });
            // imported.db is a byte copy of the app's default.db, so after import its bytes must
            // equal defaultBytes.
            File.Copy(Path.Combine(app.Home, "default.db"), Path.Combine(outside, "imported.db"));
            var defaultBytes = File.ReadAllBytes(Path.Combine(app.Home, "default.db"));
            try
            {
                AppRunner.FileDialogs.FileToOpen = Path.Combine(outside, "imported.db");
                app.Tap("Import");
                app.WaitFor("imported");
                Assert.Equal(defaultBytes, File.ReadAllBytes(Path.Combine(app.Home, "imported.db")));

                AppRunner.FileDialogs.FileToOpen = Path.Combine(outside, "default.db");
                app.Tap("Import");
                ShowsError(app, "Error");
                Assert.Equal(defaultBytes, File.ReadAllBytes(Path.Combine(app.Home, "default.db")));

                // With no file to open, import must show "No file selected" instead of failing.
                AppRunner.FileDialogs.FileToOpen = null;
                app.Tap("Import");
                ShowsError(app, "No file selected");

                AppRunner.FileDialogs.SaveFolder = Path.Combine(outside, "saved");
                Directory.CreateDirectory(AppRunner.FileDialogs.SaveFolder);
                Edit(app, "imported");
                app.Tap("Export");
                // Export writes through the picked SaveFolder; the file may appear later, hence
                // the retry.
                Assert.True(AppRunner.RunUntil(() => File.Exists(Path.Combine(outside, "saved", "imported.db")), System.TimeSpan.FromSeconds(5)));
                Assert.Equal(defaultBytes, File.ReadAllBytes(Path.Combine(outside, "saved", "imported.db")));
            }
            finally
            {
                // FileDialogs is static, so it is reset for later tests whether or not the asserts
                // passed.
                AppRunner.FileDialogs.FileToOpen = null;
                AppRunner.FileDialogs.SaveFolder = System.Environment.CurrentDirectory;
            }
        }

        [Fact]
        public void AndroidImportAsksStoragePermissionAndServicesReadThePlatform()
        {
            using var app = StartWithConfigs();
            // Checks the values the Android services report: a ratio of 3.0, a height of 1920, and
            // HOME as the local database folder.
            Assert.Equal(3.0, DependencyService.Get<IDiuToPixelRatio>().GetDiuToPixelRatio());
            Assert.Equal(1920.0, DependencyService.Get<IDiuToPixelRatio>().GetDiuTotalDeviceHeight());
            Assert.Equal(app.Home, DependencyService.Get<IDbFileGetter>().GetAppLocalFolderPath());

            var outside = Directory.CreateTempSubdirectory("pt41in").FullName;
            // Registers the same FileDialogs object so the Android import reads the FileToOpen set
            // below.
            DependencyService.RegisterSingleton<IFileDialogService>(AppRunner.FileDialogs);
            try
            {
                // With the permission denied, import shows Error and copies nothing into HOME.
                Android.Content.Context.PermissionAnswer = Permission.Denied;
                AppRunner.FileDialogs.FileToOpen = Path.Combine(outside, "denied.db");
                File.Copy(Path.Combine(app.Home, "default.db"), AppRunner.FileDialogs.FileToOpen);
                // The import command is executed directly rather than through a tap.
                View(app).ImportConfigCommand.Execute(null);
                ShowsError(app, "Error");
                Assert.False(File.Exists(Path.Combine(app.Home, "denied.db")));

                Android.Content.Context.PermissionAnswer = Permission.Granted;
                View(app).ImportConfigCommand.Execute(null);
                app.WaitFor("denied");
                Assert.True(File.Exists(Path.Combine(app.Home, "denied.db")));

                // Below API 23 the permission is granted at install time: no request is made.
                Build.VERSION.SdkInt = BuildVersionCodes.Lollipop;
                Android.Content.Context.PermissionAnswer = Permission.Denied;
                AppRunner.FileDialogs.FileToOpen = Path.Combine(outside, "old.db");
                File.Copy(Path.Combine(app.Home, "default.db"), AppRunner.FileDialogs.FileToOpen);
                View(app).ImportConfigCommand.Execute(null);
                app.WaitFor("old");
            }
            finally
            {
                // Puts the static SDK level and permission answer back to Q and Granted for the
                // next test.
                Build.VERSION.SdkInt = BuildVersionCodes.Q;
                Android.Content.Context.PermissionAnswer = Permission.Granted;
                AppRunner.FileDialogs.FileToOpen = null;
            }
        }
    }
}
