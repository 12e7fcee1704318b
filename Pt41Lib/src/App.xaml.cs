/*
 * Application object for the PT41 app: the constructor builds the main page, and OnStart wires
 * navigation, the top bar, repositories and timers. It also queues and sends protocol messages to
 * a connected device. Messages are collected in AppsTasksToBeDone through AddTaskToBeDone under
 * AddTaskToBeDoneSemaphore. RaiseExistingTasks drains them in one batch and hands them to
 * RaiseDoTasksAsync, which keeps only those matching the active connection kind and sends them
 * while holding the static Semaphore. MinMaxChanged keeps zone temperatures inside the configured
 * range and queues day data for zones whose schedule entries were changed. Timers, TopGridManager,
 * manager and ActionsWhenDone exist only after OnStart has run.
 */
using Pt41Lib.Helpers;
using Pt41Lib.Data;
using Pt41Lib.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels;
using SharedProjectQuamemex.Helpers.FileHelpers;
using System.Threading.Tasks;
using SharedProjectQuamemex.CustomTypes;

using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.EventDrivenDataSenders;
using SharedHelpers.ExtensionMethods;
using System.Linq;
using System;
using SharedProjectQuamemex.Pages;

namespace Pt41Lib
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : SharedProjectQuamemex.Pages.AppBase
    {
        /// <summary>
        /// Static, so every batch sent by RaiseDoTasksAsync in the process is serialized. It hides
        /// the base class member of the same name, and code using AppBase.Semaphore gets a
        /// different lock.
        /// </summary>
        public new static System.Threading.Semaphore Semaphore = new System.Threading.Semaphore(1, 1);
        /// <summary>
        /// Guards AppsTasksToBeDone. As a counting semaphore it is not re-entrant: code already
        /// holding it must not call AddTaskToBeDone or RaiseExistingTasks, or it blocks itself.
        /// </summary>
        public static System.Threading.Semaphore AddTaskToBeDoneSemaphore = new System.Threading.Semaphore(1, 1);

        public TimersManager Timers;
        public List<TopStackNavigationView> TopStackImages;
        /// <summary>
        /// Created in OnStart and null until then.
        /// </summary>
        public Dictionary<uint, Action<MsgRespWithData>> ActionsWhenDone;
        public Pt41CommunicationProtManager manager;

        public WifiConverterDeviceTypeHelper ConverterDeviceTypeHelper = new WifiConverterDeviceTypeHelper(WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Edit255);

        public override NavigationManager NavigationManager { get; set; }

        public TopGridManager TopGridManager { get; set; }

        /// <summary>
        /// Read through the singleton on every access, so it follows whatever AppData instance the
        /// singleton currently holds.
        /// </summary>
        public AppWidthData AppData { get { return Pt41SpecificData.GetInstance().AppData; } }

        public override IUsbDataSender UsbDataSender { get; set; }

        /// <summary>
        /// A set, so at most one pending entry per message as defined by MsgRespWithData equality;
        /// AddTaskToBeDone relies on this to replace an older queued entry.
        /// </summary>
        public HashSet<MsgRespWithData> AppsTasksToBeDone;

        public MainPage MainPageInstance { get; set; }

        public App()
        {
            this.InitializeComponent();
            Logger.GetInstance().LogToFile(LogType.FILE_ONLY, "app ctor");

            AppsTasksToBeDone = new HashSet<MsgRespWithData>();

            // These static settings are made before MainPage is created, so every page and slider
            // built afterwards sees them.
            GetConstantMsgResp.IsPt41ProtocolUsed = true;
            // A slider step counts as valid only when positive, and stepping adds the step, so
            // 20.0 with step 0.5 becomes 20.5.
            SharedProjectQuamemex.SkiasVisuals.StepSlider<double>.IsStepValidFunc =d => d > 0;
            SharedProjectQuamemex.SkiasVisuals.StepSlider<double>.AddStepFunc =(d, d1) =>d + d1; 

            // The lambda returns null until OnStart creates NavigationManager, so code asking for
            // the current item before then gets null rather than an exception.
            Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41 = new AppWidthDataNoGeneric(AppSpecificConstants.DataConstants.GetTitleDict, () => { return NavigationManager?.CurrentlyShownItem;}, WebModels.DeviceType.HDW41);


            MainPageInstance = new MainPage();
            MainPage = MainPageInstance;      
        }
        protected async override void OnStart()
        {
            Logger.GetInstance().LogToFile(LogType.FILE_ONLY, "app starting");

            ViewsGetter = new ViewsListGetter();
            // The last argument is the start item, a zone list with a zone detail view. The same
            // item is navigated to later in OnStart, once the top grid exists.
            NavigationManager = new NavigationManager(MainPageInstance.PagesDelimiter, ViewsGetter.GetItems(), new NavigationItem(typeof(Pt41Lib.Views.ZonesMainListScroll), typeof(Pt41Lib.Views.ZoneDetailView), true, false));
            await Pt41SpecificData.GetInstance().Init();

            // Caps the login size at 800 by 400, using the page size when it is smaller.
            AppWidthDataBaseNotGeneric.DesiredLoginHeight = Math.Min(800, MainPageInstance.Height);
            AppWidthDataBaseNotGeneric.DesiredLoginWidth = Math.Min(400, MainPageInstance.Width);

            if (SharedConfig.Instance.IsMoreConfigsEnabled)
            {
                ViewHelper.AddElementToGrid(new Pt41Lib.Views.ConfigsView(), MainPageInstance.ViewsGrid, 0, 0, 3, 3);
            }
            else
            {
                // The loop runs until at least one configuration exists, adding "default" on each
                // pass. On an empty start, the first pass adds it after re-reading, and the second
                // pass reads it back. Repositories then open the first configuration's file.
                var configs = ConfigurationsManager.GetAvaiableConfigs();
                while (configs.Count == 0)
                {
                    configs = ConfigurationsManager.GetAvaiableConfigs();
                    ConfigurationsManager.AddConfig("default");
                }
                await Pt41SpecificData.GetInstance().Repositories.Init(configs[0].FilePath);
            }

            // Polls every 100 ms until the database reports ready; nothing below reads
            // repositories before this.
            while (!IsDbReady)
            {
                await Task.Delay(100);
            }
            // Only the first stored device is used; with none stored, SelectedDevice keeps its
            // current values.
            var storedDevice = Pt41SpecificData.GetInstance().Repositories.DeviceDataInDbRepository.GetAll().FirstOrDefault();
                        

            storedDevice?.CopyTo(AppWidthDataBaseNotGeneric.SelectedDevice);
            // The chosen configuration names the device over the stored name (MainPage sets it
            // too, but may run before this restore).
            if (ConfigurationsManager.SelectedConfig != null)
            {
                AppWidthDataBaseNotGeneric.SelectedDevice.Name = ConfigurationsManager.SelectedConfig.Name;
            }

            LanguageHelper.LoadLanguageFromIndex();

            // Timers are created here but started only after the zones are refreshed below.
            Timers = new TimersManager();
            ActionsWhenDone = new Dictionary<uint, Action<MsgRespWithData>>();

            AppCenter.Start("ios=YOUR_IOS_APP_SECRET;" +
                   "android=YOUR_ANDROID_APP_SECRET;" +
                   "uwp=YOUR_UWP_APP_SECRET;",
                       typeof(Analytics), typeof(Crashes));

            // The top grid needs NavigationManager and the back command, so it must follow their
            // creation.
            TopGridManager = new TopGridManager(Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41, MainPageInstance.BackClickedCommand, NavigationManager, refreshButtonSpace: 3, isBackToTopInsteadOfBack: true);

            // Throws if the main page's BindingContext is not a MainPageViewModel.
            TopStackImages = TopStackItems.GetTopStackImages((ViewModels.MainPageViewModel)MainPageInstance.BindingContext);

            NavigationManager.NavigateToView(new NavigationItem(typeof(Pt41Lib.Views.ZonesMainListScroll), typeof(Pt41Lib.Views.ZoneDetailView), true, false));

            MainPageInstance.AddTopGrid(TopGridManager.GetTopStack());
            MainPageInstance.AddAlternativeTopGrid(TopGridManager.AlternativeTopStack);

            // Runs the range check once at start with no event arguments. It is async void and not
            // awaited, so the rest of OnStart continues after its first await.
            MinMaxChanged(this, null);

            manager = Pt41CommunicationProtManager.GetInstance();

            Logger.GetInstance().LogToFile(LogType.FILE_ONLY, "app starting");

            InitializeAppPropertiesDatas();

            foreach (var item in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                item.ProgramCouldHaveChanged();
            }

            Timers.StartTimers();

            // A stored HDW41EW255 device type is turned into HDW41 after startup.
            if (AppWidthDataBaseNotGeneric.SelectedDevice.DeviceType == WebModels.DeviceType.HDW41EW255)
            {
                AppWidthDataBaseNotGeneric.SelectedDevice.DeviceType = WebModels.DeviceType.HDW41;
            }

            // Needs NavigationManager, TopGridManager and TopStackImages, all set above.
            ActualiseScreen();
        }

        /// <summary>
        /// Signature fits a PropertyChanged handler but ignores both arguments. For each zone,
        /// ManuTemp and TemporaryAutoTemp are limited to TempRangeMin..TempRangeMax. DesiredTemp is
        /// limited too, unless the zone keeps its temperature itself. Every schedule entry is
        /// limited as well, and the out flag marks those that changed.
        /// </summary>
        public async void MinMaxChanged(object arg1, System.ComponentModel.PropertyChangedEventArgs arg2)
        {
            var changedList = new List<SharedProjectQuamemex.QuamemexModels.TimeTemperatureEntryModel>();
            foreach (var item in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                bool isAnyEntryClamped = false;
                item.RaisePropertyChanged(nameof(item.MaxValueForTheZone));
                item.ManuTemp = item.ManuTemp.GetValueInRange(ComProtocolConfig.Instance.TempRangeMin, ComProtocolConfig.Instance.TempRangeMax);
                if (!item.IsTempManagedByKeepingTemp)
                {
                    item.DesiredTemp = item.DesiredTemp.GetValueInRange(ComProtocolConfig.Instance.TempRangeMin, ComProtocolConfig.Instance.TempRangeMax);
                }
                item.TemporaryAutoTemp = item.TemporaryAutoTemp.GetValueInRange(ComProtocolConfig.Instance.TempRangeMin, ComProtocolConfig.Instance.TempRangeMax);
                foreach (var timeEntry in item.DayDatas.SelectMany(x => x.TimeTemperatureEntryes))
                {
                    var was = false;
                    timeEntry.Temperature = timeEntry.Temperature.GetValueInRange(ComProtocolConfig.Instance.TempRangeMin, ComProtocolConfig.Instance.TempRangeMax, out was);
                    if (was)
                    {
                        isAnyEntryClamped = true;
                        changedList.Add(timeEntry);
                    }
                }
                // Only zones with at least one changed schedule entry get their day data queued;
                // the set replaces an earlier queued copy for the same zone.
                if (isAnyEntryClamped)
                {
                    AddTaskToBeDone(new SendDayDataMsgResp(item));
                }
                item.ProgramCouldHaveChanged();
                item.RaisePropertyChanged(nameof(item.MinValueForTheZone));
            }
            // Saves just the changed entries, after all zones are processed.
            await Pt41SpecificData.GetInstance().Repositories.TimeTempRepository.SaveItemsAsync(changedList);

            // Manual temperatures are resent only over the non-wifi-ether connection.
            if (AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected)
            {
                this.AddTaskToBeDone(new Pt41Lib.MsgRsps.SendAllZonesManuMsgResp());
            }
        }

        public override AppSpecificDataBase AppSpecificData { get { return Pt41SpecificData.GetInstance(); } }

        public override ViewListGetterBase ViewsGetter { get; set; }

        public override void NewDeviceCreated()
        {
            return;
        }

        public override void ActualiseScreen()
        {
            // Order matters: sizes are recalculated before view states, and the top stacks use the
            // resulting column count, two meaning a side-by-side layout.
            NavigationManager.OnSizeChanged();
            NavigationManager.ActualiseViewsState();
            TopGridManager.ActualiseTopStacks(TopStackImages, NavigationManager.ColCount == 2);
        }

        public void ActualiseAreZoneDetailPageElementsEnable()
        {
            this.AppData.RaisePropertyChanged(nameof(AppData.AreZoneDetailElementsEnabled));
        }

        public async Task RaiseExistingTasks()
        {       
            // Lock is held only to copy and clear the set, not while sending.
            AddTaskToBeDoneSemaphore.WaitOne();
            // Takes a snapshot under the lock so new tasks can be queued while sending. The Clear
            // below also drops entries whose ShouldSendTheData is false, unless a callback waits
            // on them (the sender passes them unsent).
            var tasks = new HashSet<MsgRespWithData>(this.AppsTasksToBeDone.Where(x => x.ShouldSendTheData || x.ActionWhenDone != null));
            this.AppsTasksToBeDone.Clear();
            AddTaskToBeDoneSemaphore.Release();
            // An empty snapshot sends nothing and leaves the connection untouched.
            if (tasks.Count != 0)
            {
                await RaiseDoTasksAsync(tasks);
            }           
        }

        /// <summary>
        /// Lets synchronous callers start sending without awaiting; they cannot observe completion.
        /// Errors during sending are handled inside RaiseDoTasksAsync.
        /// </summary>
        public async void RaiseExistingTasksFireForget()
        {
            await this.RaiseExistingTasks();
        }

        private void InitializeAppPropertiesDatas()
        {
            SetConnectedFlagsToFalse();
        }

        /// <summary>
        /// Marshals the resets to the UI thread, so they may apply after this returns;
        /// SetConnectionFlagsToFalse does the same synchronously on the calling thread.
        /// </summary>
        public void SetConnectedFlagsToFalse()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ComProtocolConfig.Instance.IsAnyDeviceConnected = false;
                ComProtocolConfig.Instance.IsUsbConnected = false;
                WifiEtherConfig.Instance.IsWifiEtherDeviceConnected = false;
                ComProtocolConfig.Instance.IsInServiceMode = false;
            });
        }

        public async Task RaiseDoTasksAsync(HashSet<MsgRespWithData> msgRspBases)
        {
            if (msgRspBases == null) { return; }

            // Any message implementing ICounterChanger resets the shared counter to 0 before the
            // batch is filtered or sent.
            if (msgRspBases.Any(x => x is SharedProjectQuamemex.NewComProtocol.ICounterChanger))
            {
                ComProtocolConfig.Instance.Counter = 0;
            }

            // Null means no connection of either kind, and the batch is dropped.
            msgRspBases = this.GetMsgsBelongingToCorrectProtocol(msgRspBases);
            if (msgRspBases == null) { return; }

            //de not do tasks if coomunication config is not used
            await Task.Run(async () =>
            {
                try
                {
                    // Taken inside the try so the finally releases it on every path, including the
                    // early return below.
                    Semaphore.WaitOne();

                    if (!this.CanSendTheMessages(msgRspBases)) 
                    { 
                        return; 
                    }

                    await this.manager.RaiseDoTasksAsync(msgRspBases);

                }
                catch (SharedProjectQuamemex.ComProtocolBase.Exceptions.RetriesOverflowException re)
                {
                    // The connection state is read before the reset, so the error dialog appears
                    // only if a device was connected when sending failed.
                    var isConnected = ComProtocolConfig.Instance.IsAnyDeviceConnected;

                    SharedProjectQuamemex.Helpers.DialogsManager.MyHideLoading();

                    this.SetConnectedFlagsToFalse();

                    await this.manager.DisconnectAsync();

                    if (isConnected)
                        SharedProjectQuamemex.Helpers.DialogsManager.ShowError(re.GetEnteredMsg());
                }
                catch (SharedProjectQuamemex.ComProtocolBase.Exceptions.NotEndIfErrorException ex)
                {
                    // This error is only logged; the connection and its flags stay as they are.
                    Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, ex.ToString());
                }
                catch (SharedProjectQuamemex.ComProtocolBase.Exceptions.WrongPasswordException ex)
                {
                    // Same handling as the retry overflow case: hide loading, clear flags,
                    // disconnect, then report if it was connected.
                    var isConnected = ComProtocolConfig.Instance.IsAnyDeviceConnected;

                    SharedProjectQuamemex.Helpers.DialogsManager.MyHideLoading();

                    this.SetConnectedFlagsToFalse();

                    await this.manager.DisconnectAsync();

                    if (isConnected)
                        SharedProjectQuamemex.Helpers.DialogsManager.ShowError(ex.GetEnteredMsg());
                }
                catch (Exception re)
                {
                    // Any other failure also drops the connection.
                    var isConnected = ComProtocolConfig.Instance.IsAnyDeviceConnected;

                    SharedProjectQuamemex.Helpers.DialogsManager.MyHideLoading();

                    this.SetConnectedFlagsToFalse();

                    await this.manager.DisconnectAsync();

                    if (isConnected)
                        SharedProjectQuamemex.Helpers.DialogsManager.ShowError(re.GetEnteredMsg());
                }
                finally
                {
                    Semaphore.Release();
                }

            });



        }

        public void SetConnectionFlagsToFalse()
        {
            ComProtocolConfig.Instance.IsAnyDeviceConnected = false;
            ComProtocolConfig.Instance.IsUsbConnected = false;
            WifiEtherConfig.Instance.IsWifiEtherDeviceConnected = false;
            ComProtocolConfig.Instance.IsInServiceMode = false;
        }

        /// <summary>
        /// A non-wifi-ether connection is checked first and wins if both report connected.
        /// BothSmall messages pass either filter. For example, with wifi-ether only, a
        /// NoWifiEtherProtocol message is removed and a BothSmall one kept.
        /// </summary>
        private HashSet<MsgRespWithData> GetMsgsBelongingToCorrectProtocol(HashSet<MsgRespWithData> msgRsps)
        {
            if (AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected)
            {
                return new HashSet<MsgRespWithData>(msgRsps.Where(x => x.ProtocolType == ProtocolType.NoWifiEtherProtocol || x.ProtocolType == ProtocolType.BothSmall));
            }
            if (WifiEtherConfig.Instance.IsWifiEtherDeviceConnected)
            {
                return new HashSet<MsgRespWithData>(msgRsps.Where(x => x.ProtocolType == ProtocolType.WifiEtherProtocol || x.ProtocolType == ProtocolType.BothSmall));
            }
            return null;
        }

        /// <summary>
        /// Result depends only on the current connection state, the same two checks as the filter
        /// above, re-read after the lock is taken.
        /// </summary>
        public bool CanSendTheMessages(HashSet<MsgRespWithData> tasksToBeDone)
        {
            return (AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected || WifiEtherConfig.Instance.IsWifiEtherDeviceConnected);
          

        }


        public bool IsSharedConfigLoaded { get; set; }



        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        /// <summary>
        /// A null task is ignored. An equal entry is removed first because HashSet.Add keeps the
        /// existing element, so this makes the newest instance the one that is sent.
        /// </summary>
        public void AddTaskToBeDone(MsgRespWithData taskItem, bool shouldDoItImmediately = false)
        {
            if (taskItem == null) { return; }

            AddTaskToBeDoneSemaphore.WaitOne();

            if (AppsTasksToBeDone.Contains(taskItem))
            {
                AppsTasksToBeDone.Remove(taskItem);
            }
            AppsTasksToBeDone.Add(taskItem);

            AddTaskToBeDoneSemaphore.Release();
            // Immediate sending starts only after the lock is released, since RaiseExistingTasks
            // takes the same lock.
            if (shouldDoItImmediately)
            {
                RaiseExistingTasksFireForget();
            }
        }

        public override MainPageBase MainPageBase { get { return MainPageInstance; } }

        public override WifiEtherConfig WifiEtherConfig => WifiEtherConfig.Instance;

        public override List<NavigationViewSelectable> BottomViews { get;  set; }

        public override ComProtocolConfig ComProtocolConfig => ComProtocolConfig.Instance;

        public override SharedConfig SharedConfig => SharedConfig.Instance;

        /// <summary>
        /// Same object the constructor created, exposed through the base type.
        /// </summary>
        public override AppWidthDataBaseNotGeneric AppWidthDataBaseNotGeneric => Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41;

        public override string AppName => "PT41";
    }
}
