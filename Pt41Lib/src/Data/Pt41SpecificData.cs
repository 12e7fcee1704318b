/*
 * Holds the Pt41-specific application state and services behind the shared AppSpecificDataBase
 * contract, as a lazily created singleton. Init must be awaited before use: it builds the
 * RepositoriesManager, which most config and repository properties forward to, along with the
 * timers, language helper, app data and its change handlers. Hooks the shared code may call, such
 * as post-holiday or post-load messages, return null, and the disconnect list is empty.
 * GetDirtyProgramsMessages turns modified zones into send messages. ActivateApMode switches the
 * Wi-Fi configuration to access-point credentials and starts a connection.
 */
using SharedProjectQuamemex.NewComProtocol.Messages.AbstractClassesInterfaces;
using SharedProjectQuamemex.QuamemexModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Pt41Lib.Helpers;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Repositories;
using SharedProjectQuamemex.Data;
using WebModels;
using SharedProjectQuamemex.RepositoriesAsync;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.Helpers.ComProtocolHelpers;

namespace Pt41Lib.Data
{
    public class Pt41SpecificData : AppSpecificDataBase
    {
        public override MessageBase MessageToBeSendAfterHolidayChanged => null;

        public override int MaxMultimessageLength => 1;


        /// <summary>
        /// True when the preselected device type is Pt41 or has not been chosen yet; any other
        /// preselection disables Ethernet.
        /// </summary>
        public override bool IsEthernetPossible => WifiEtherConfig.Instance.PreDeviceTypee == WifiEtherConfig.PreDeviceType.Pt41 ||
                                                   WifiEtherConfig.Instance.PreDeviceTypee == WifiEtherConfig.PreDeviceType.NotChoosedYet;

        public override System.Func<Task> FuncToDoIfFromDevice => null;

        public override List<MessageBase> MessagesToBeSendAfterAllOtherLoadedFromDevice => null;

        public ConfigRepositoryBase<Pt41Config> Pt41ConfigRepository => Repositories.Pt41ConfigRepository;

        public override MessagesContainerBase MessagesContainer { get; set; }

        public override AppPropertyChangedNotGenericBase AppPropertyChangedHandlerNotGeneric { get; set; }
        public RepositoriesManager Repositories { get; set; }
        public AppPropertyChangedHandlers<Pt41Lib.AppSpecificClases.ZoneModel> AppHandlers { get; set; }
        public AppWidthDataNoGeneric AppWidthDataNotGenPt41 { get; set; }
        public override AppWidthDataBaseNotGeneric AppWidthDataNotGen { get => AppWidthDataNotGenPt41; }
        public AppWidthData AppData { get; set; }
        /// <summary>
        /// Calls GetConfig on the repository on each read rather than caching the result.
        /// </summary>
        public Pt41Config Pt41Config => Repositories.Pt41ConfigRepository.GetConfig();

        public override List<DeviceType> DeviceTypesInTheApp => new List<DeviceType>() { DeviceType.Pt41 };

        public override DayDataModel SelectedDayData => AppData.SelectedDayData;


        #region variables 
        public TimersManager Timers;
        #endregion
        #region init
        public override async Task Init()
        {
            #region objects
            Repositories = new RepositoriesManager();
            // Awaited before anything else so the shared config is available to the language load
            // and later steps.
            await Repositories.InitSharedConfig();
            SharedProjectQuamemex.Helpers.LanguageHelper.LoadLanguageFromIndex();
            Timers = new TimersManager();
            LanguagesOfDeviceHelper = new LanguageOfDeviceHelper(DeviceLanguage.Default);
            // MessagesContainer is explicitly null for this device after Init.
            MessagesContainer = null;
            #endregion 

            #region appData
            AppData = new AppWidthData();
            // The handlers are built over the AppData instance created just above, so the two must
            // be created in this order.
            AppHandlers = new AppPropertyChangedHandlers<Pt41Lib.AppSpecificClases.ZoneModel>(AppData);
            #endregion
            // Only an Unknow device type is replaced with Pt41, so a type that is already set is
            // kept.
            if (AppWidthDataNotGen.SelectedDevice.DeviceType == DeviceType.Unknow)
                AppWidthDataNotGen.SelectedDevice.DeviceType = DeviceType.Pt41;
        }

        #region singleton
        private static Pt41SpecificData _instance;

        public override ConfigRepositoryBase<ComProtocolConfig> ComProtocolConfigRepository => Repositories.ComProtocolConfigRepository;
        public override ConfigRepositoryBase<SharedConfig> SharedConfigRepository => Repositories.SharedConfigRepository;
        public override ConfigRepositoryBase<WifiEtherConfig> WifiEtherConfigRepository => Repositories.WifiEtherConfigRepository;

        public override DeviceDataInDbRepository UsedDevicesRepositoryBase => Repositories.DeviceDataInDbRepository;
        public override TimeTempRepositoryAsync TimeTempRepo => Repositories.TimeTempRepository;
        public override IProgramRepository ProgramRepository => Repositories.ZoneRepository;
        public override AppDataObjectBase AppDataObject { get; set; }

        /// <summary>
        /// Creates the instance on first call and returns that same object afterwards; Init still
        /// has to be awaited separately before the repository-backed members are used.
        /// </summary>
        public static Pt41SpecificData GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Pt41SpecificData();
            }
            return _instance;
        }
        #endregion
        #endregion//init

        #region methods
        /// <summary>
        /// Reads all zones from the repository, keeps those flagged IsDirty and builds one
        /// SendProgramMessage per zone. For example, with three zones of which two are dirty, it
        /// returns two messages and both zones become clean.
        /// </summary>
        public override List<MessageBase> GetDirtyProgramsMessages()
        {
            List<Pt41Lib.AppSpecificClases.ZoneModel> ZonesDirty = GetInstance().Repositories.ZoneRepository.GetAll().Where(x => x.IsDirty).ToList();
            List<MessageBase> messages = new List<MessageBase>();
            foreach (var zone in ZonesDirty)
            {
                messages.Add(new SharedProjectQuamemex.NewComProtocol.Messages.SendProgramMessage(zone));
                // The flag is cleared as soon as the message is built, so a second call returns an
                // empty list until a zone is modified again.
                zone.IsDirty = false;
            }

            return messages;
        }
        #endregion

        public override void ActivateApMode()
        {
            // The access-point SSID and password are copied into the active network fields and the
            // AP flag is set before the connect command runs.
            WifiEtherConfig.Instance.Ssid = WifiEtherConfig.Instance.ApModeSSID;
            WifiEtherConfig.Instance.WifiNetworkPassword = WifiEtherConfig.Instance.ApModePassword;
            WifiEtherConfig.Instance.IsApModeSelected = true;
            // A new view model is created just to run its connect command, with a null parameter.
            new WifiEtherOldProtocolPasswordViewModel().ConnectToNetworkCommand.Execute(null);
        }

       
    

        public override  List<MessageBase> GetMessagesToBeSendBeforeDisconnect()
        {
            return new List<MessageBase>();
        }
    }
}
