/*
 * Checks that a first start in an empty home folder creates reserved.db and default.db, fills
 * default.db with 32 zones and shows the Settings label. It then checks that a second start on the
 * same folder still finds 32 zones.
 */
using System.IO;
using Pt41Lib.AppSpecificClases;
using SQLite;
using Xunit;

namespace Pt41Tests
{
    public class StartTests
    {
        [Fact]
        public void StartMakesDefaultConfigurationWith32ZonesAndShowsThem()
        {
            using var app = new TestApp();
            Assert.True(app.Shows("[Settings]"));
            Assert.True(File.Exists(Path.Combine(app.Home, "reserved.db")));
            using (var db = new SQLiteConnection(Path.Combine(app.Home, "default.db")))
            {
                Assert.Equal(32, db.Table<ZoneModel>().Count());
            }

            // A second start opens the same files and shows the same zones.
            app.Start(home: app.Home);
            using (var db = new SQLiteConnection(Path.Combine(app.Home, "default.db")))
            {
                Assert.Equal(32, db.Table<ZoneModel>().Count());
            }
        }
    }
}
