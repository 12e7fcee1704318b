using SQLite;
using WebModels;

namespace SharedProjectQuamemex.QuamemexModels
{
    /// <summary>
    /// A device used before, one row per device name; CopyTo (inherited) restores it into the selected device.
    /// </summary>
    public class DeviceDataInDbModel : DeviceModelBase
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
