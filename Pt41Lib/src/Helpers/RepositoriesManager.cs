/*
 * Opens the app's SQLite databases, builds a repository for each stored model, loads the
 * repository caches and publishes the configuration singletons. InitSharedConfig handles only
 * SharedConfig, reading the file "reserved.db" over its own connection. Init handles everything
 * else over one connection to the file named by configName; a later call closes that connection
 * and rebuilds every repository on a new one. Inside Init the order matters: tables exist before
 * caches load, config caches load before each Instance is read, and IsDbReady is raised only after
 * every step has finished.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.Database;
using Pt41Lib.Repository;
using SharedProjectQuamemex;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.Repositories;
using SharedProjectQuamemex.RepositoriesAsync;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SQLite;
using Xamarin.Forms;

namespace Pt41Lib.Helpers
{
    /// <summary>
    /// klasa bedzie przechowywala repozytoria oraz wszystkie potrzbne w aplikcaji zmiewnne (np. polaczenie z baza)
    /// </summary>
    public class RepositoriesManager
    {
        /// <summary>
        /// Shared by every repository that Init creates; each later Init call closes it and
        /// replaces it.
        /// </summary>
        private SQLiteAsyncConnection _connectionAsync;
        /// <summary>
        /// Used only by SharedConfigRepository and never touched by Init, so switching
        /// configuration leaves the shared settings open.
        /// </summary>
        private SQLiteAsyncConnection _sharedConfigConnectionAsync;

        public ConfigRepositoryBase<ComProtocolConfig> ComProtocolConfigRepository;

        public ConfigRepositoryBase<SharedConfig> SharedConfigRepository;

        public ConfigRepositoryBase<WifiEtherConfig> WifiEtherConfigRepository;

        public ConfigRepositoryBase<Pt41Config> Pt41ConfigRepository;

        public DeviceDataInDbRepository DeviceDataInDbRepository;

        //timetemp
        public TimeTempRepositoryAsync TimeTempRepository;

        public DayDataRepositoryAsync DayDataRepository;
        public ZoneRepository ZoneRepository;


        /// <summary>
        /// IsSharedConfigLoaded is set last, so once it is true SharedConfig.Instance already holds
        /// the value read from the cache.
        /// </summary>
        public async Task InitSharedConfig()
        {
            var path = DependencyService.Get<IDbFileGetter>().GetLocalFilePath("reserved.db");
            _sharedConfigConnectionAsync = new SQLiteAsyncConnection(path);
            SharedConfigRepository = new ConfigRepositoryBase<SharedConfig>(_sharedConfigConnectionAsync);
            await SharedConfigRepository.LoadCache();
            SharedConfig.Instance = SharedConfigRepository.GetConfig();
            (App.Current as App).IsSharedConfigLoaded = true;
        }

        /// <summary>
        /// inicjalizuje repozytoria
        /// </summary>
        public async Task Init(string configName)
        {
            var path = DependencyService.Get<IDbFileGetter>().GetLocalFilePath(configName ?? "");
            // A second call switches the configuration: the previous database is closed first.
            if (_connectionAsync != null)
            {
                await _connectionAsync.CloseAsync();
            }
            _connectionAsync = new SQLiteAsyncConnection(path);



            // sqlite-net creates a table only when it is missing, so an existing database keeps
            // its rows; these calls must run before the LoadCache calls below read the tables.
            await _connectionAsync.CreateTableAsync<DayDataModel>();
            await _connectionAsync.CreateTableAsync<TimeTemperatureEntryModel>();
            await _connectionAsync.CreateTableAsync<ZoneModel>();
            await _connectionAsync.CreateTableAsync<DeviceDataInDbModel>();

            ZoneRepository = new ZoneRepository(_connectionAsync);

            DayDataRepository = new DayDataRepositoryAsync(_connectionAsync);
            TimeTempRepository = new TimeTempRepositoryAsync(_connectionAsync);
            DeviceDataInDbRepository = new DeviceDataInDbRepository(_connectionAsync);
            ComProtocolConfigRepository = new ConfigRepositoryBase<ComProtocolConfig>(_connectionAsync);
            WifiEtherConfigRepository = new ConfigRepositoryBase<WifiEtherConfig>(_connectionAsync);
            Pt41ConfigRepository = new ConfigRepositoryBase<Pt41Config>(_connectionAsync);


            await ComProtocolConfigRepository.LoadCache();
            await WifiEtherConfigRepository.LoadCache();
            await Pt41ConfigRepository.LoadCache();

            // Must come before SetInitialStartupValues, which reads ComProtocolConfig.Instance.
            ComProtocolConfig.Instance = ComProtocolConfigRepository.GetConfig();
            WifiEtherConfig.Instance = WifiEtherConfigRepository.GetConfig();
            Pt41Config.Instance = Pt41ConfigRepository.GetConfig();

            await DeviceDataInDbRepository.LoadCache();
            await ZoneRepository.LoadCache();
            await DayDataRepository.LoadCache();
            await TimeTempRepository.LoadCache();

            //to ma byc ustawiane zawsze przy starcie apki 
            SetInitialStartupValues();

            // The lambdas read the ZoneRepository and TimeTempRepository fields when they are
            // called, so after a later Init they use the new repositories.
            // ProgramModel.DayDataRepository instead keeps the object assigned here until Init
            // runs again.
            DayDataModel.GetProgramsFunc = () => { return ZoneRepository.GetAll().Cast<ProgramModel>().ToList(); };
            ProgramModel.DayDataRepository = DayDataRepository;
            DayDataModel.TimeTempFunc = (i) => { return TimeTempRepository.GetFromParentId(i); };

            Pt41SpecificData.GetInstance().AppHandlers.Init();

            // Runs after the repositories and handlers are in place; IsDbReady stays false until
            // it completes.
            await DbInitializer.CreateDb();

          
            (App.Current as App).IsDbReady = true;
        }


        /// <summary>
        /// ustawia wartosci inicjalne przy starcie aplikacji
        /// </summary>
        private void SetInitialStartupValues()
        {
            // Cleared on every Init whatever the cache loaded, so a stored configuration never
            // starts out as connected or in service mode.
            ComProtocolConfig.Instance.IsAnyDeviceConnected = false;
            ComProtocolConfig.Instance.IsInServiceMode = false;

            Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41.SelectedDevice.IpAddress =
                    ComProtocolConfig.Instance.IpAddressOfDevice;
            Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41.SelectedDevice.PortNumber =
                    ComProtocolConfig.Instance.PortNumber;

            // Each call replaces any earlier handler with a new one.
            Pt41SpecificData.GetInstance().AppPropertyChangedHandlerNotGeneric = new AppPropertyChangedHandlerNotGeneric();
        }
    }
}
