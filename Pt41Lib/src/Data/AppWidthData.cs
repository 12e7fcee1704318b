/*
 * Holds the computed state that the zone screens bind to. Apart from Configurations nothing is
 * stored: each getter recalculates from ComProtocolConfig, the zone repository or App on every
 * read. Consumers therefore see new values only after PropertyChanged is raised for that name.
 */
using Xamarin.Forms;
using SharedProjectQuamemex.ComProtocolBase;
using System.Collections.ObjectModel;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.CustomTypes.DayOfWeek;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Pt41Lib.AppSpecificClases;
using System.Linq;

namespace Pt41Lib.Data
{
    public class AppWidthData : AppWidthDataBase<ZoneModel>
    {
        /// <summary>
        /// Expression-bodied, so Application.Current is read and cast on every access.
        /// </summary>
        App currentApp => (App)Application.Current;
        public ObservableCollection<ConfigurationModel> Configurations = new ObservableCollection<ConfigurationModel>();
        /// <summary>
        /// Detail controls are enabled only for a selected zone that is not switched off by the
        /// user, not held at the keeping temperature, and has a connected device type other than None.
        /// </summary>
        public bool AreZoneDetailElementsEnabled
        {
            get
            {
                if (SelectedProgramForEditing == null)
                {
                    return false;
                }
                return !SelectedProgramForEditing.WasSwitchedOffByUser &&
                    SelectedProgramForEditing.IsTempManagedByKeepingTemp == false &&
                    SelectedProgramForEditing.ConnectedDevType != ConnectedDeviceType.None;
            }
        }
        /// <summary>
        /// A repository lookup by SelectedProgramId on every read, so there is no cached selection
        /// to keep in sync.
        /// </summary>
        public override ZoneModel SelectedProgramForEditing
        {
            get
            {
                return Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetById(ComProtocolConfig.Instance.SelectedProgramId);
            }
        }
        /// <summary>
        /// True only when the idiom is Desktop, USB is connected and no WiFi/Ethernet device is
        /// connected.
        /// </summary>
        public bool IsResetButtonVisible
        {
            get
            {
                return Device.Idiom == TargetIdiom.Desktop && ComProtocolConfig.Instance.IsUsbConnected && currentApp.AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected;
            }
        }
        /// <summary>
        /// Returns the Day of the first DayData with IsCurrentlyActive. First throws
        /// InvalidOperationException when no day is active, and access throws
        /// NullReferenceException when no zone is selected.
        /// </summary>
        public MyDayOfWeek CurrentDayData
        {
            get
            {
                return SelectedProgramForEditing.DayDatas.First(x => x.IsCurrentlyActive).Day;
            }
        }
    }
}
