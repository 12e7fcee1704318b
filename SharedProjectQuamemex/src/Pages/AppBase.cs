using System.Collections.Generic;
using System.Threading;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Pages
{
    /// <summary>
    /// The shared app shell: the app supplies its page, navigation, configs and data through these
    /// members, so shared code can reach them as (AppBase)Application.Current.
    /// </summary>
    public abstract class AppBase : Application
    {
        /// <summary>
        /// One permit for talking to the device; an app may hide it with its own.
        /// </summary>
        public static Semaphore Semaphore = new Semaphore(1, 1);

        /// <summary>
        /// Set once the configuration database is created and loaded.
        /// </summary>
        public bool IsDbReady { get; set; }

        public abstract NavigationManager NavigationManager { get; set; }
        public abstract IUsbDataSender UsbDataSender { get; set; }
        public abstract AppSpecificDataBase AppSpecificData { get; }
        public abstract ViewListGetterBase ViewsGetter { get; set; }
        public abstract MainPageBase MainPageBase { get; }
        public abstract WifiEtherConfig WifiEtherConfig { get; }
        public abstract List<NavigationViewSelectable> BottomViews { get; set; }
        public abstract ComProtocolConfig ComProtocolConfig { get; }
        public abstract SharedConfig SharedConfig { get; }
        public abstract AppWidthDataBaseNotGeneric AppWidthDataBaseNotGeneric { get; }
        public abstract string AppName { get; }

        public abstract void NewDeviceCreated();
        public abstract void ActualiseScreen();
    }
}
