/*
 * Keeps a row per remembered device, matched by device name, in a cached repository.
 */
using System.Linq;
using System.Threading.Tasks;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.RepositoriesAsync;
using SQLite;
using WebModels;

namespace SharedProjectQuamemex.Repositories
{
    public class DeviceDataInDbRepository : RepositoryAsyncBase<DeviceDataInDbModel>
    {
        public DeviceDataInDbRepository(SQLiteAsyncConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Updates the row with the device's name, or adds one.
        /// </summary>
        public Task SaveItemBasedOnName(DeviceModelBase device)
        {
            // Uses an exact, case-sensitive match on the cached rows. A new row has Id 0, so it is
            // inserted and gets a fresh Id.
            var row = GetAll().FirstOrDefault(x => x.Name == device.Name) ?? new DeviceDataInDbModel();
            device.CopyTo(row);
            return SaveItemAsync(row);
        }
    }
}
