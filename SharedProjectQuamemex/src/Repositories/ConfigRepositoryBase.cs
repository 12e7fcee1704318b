using System.Threading.Tasks;
using SharedProjectQuamemex.CustomTypes;
using SQLite;

namespace SharedProjectQuamemex.Repositories
{
    /// <summary>
    /// A table holding one settings row. LoadCache reads it (creating table and row when missing);
    /// from then on every property change of that row is written back.
    /// </summary>
    public class ConfigRepositoryBase<T> where T : ConfigBase, new()
    {
        private T _config;

        public ConfigRepositoryBase(SQLiteAsyncConnection connection)
        {
            Connection = connection;
        }

        public SQLiteAsyncConnection Connection { get; }

        public bool Initialized { get; private set; }

        public async Task LoadCache()
        {
            await Connection.CreateTableAsync<T>();
            var config = await Connection.Table<T>().FirstOrDefaultAsync();
            if (config == null)
            {
                config = new T { Id = 1 };
                await Connection.InsertAsync(config);
            }
            config.PropertyChanged += (sender, args) => _ = Connection.UpdateAsync(config);
            _config = config;
            Initialized = true;
        }

        public T GetConfig()
        {
            return _config;
        }
    }
}
