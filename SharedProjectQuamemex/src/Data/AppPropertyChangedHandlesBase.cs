using System.Linq;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Pages;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// Wires the app's property-change handlers once the configs are loaded. Derived Init must
    /// call InitBase first.
    /// </summary>
    public abstract class AppPropertyChangedHandlesBase<T> where T : ProgramModel
    {
        readonly AppWidthDataBase<T> _appData;

        protected AppPropertyChangedHandlesBase(AppWidthDataBase<T> appData)
        {
            _appData = appData;
        }

        public abstract void Init();

        /// <summary>
        /// The shared handlers: the connection flags refresh IsNoWifiEtherDeviceConnected, a newly
        /// selected program keeps the edited day of the week, and the non-generic handlers start.
        /// </summary>
        protected void InitBase()
        {
            var app = (AppBase)Application.Current;
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.IsAnyDeviceConnected), (o, args) =>
                app.AppWidthDataBaseNotGeneric.RaisePropertyChanged(nameof(AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected)));
            WifiEtherConfig.Instance.AddPropertyChanged(nameof(WifiEtherConfig.IsWifiEtherDeviceConnected), (o, args) =>
                app.AppWidthDataBaseNotGeneric.RaisePropertyChanged(nameof(AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected)));
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.SelectedProgramId), (o, args) =>
            {
                var day = _appData.SelectedDayData;
                if (day != null)
                {
                    _appData.SelectedDayData = _appData.SelectedProgramForEditing?.DayDatas.FirstOrDefault(x => x.Day == day.Day);
                }
            });
            app.AppSpecificData.AppPropertyChangedHandlerNotGeneric?.Init();
        }
    }
}
