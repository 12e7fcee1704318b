/*
 * Declares an empty view model for the Wi-Fi/Ethernet configuration page, so the page gets only
 * what ViewModelBase provides and has no commands or state of its own.
 */
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    public class WifiEtherConfigPageViewModel : ViewModelBase
    {
    }
}
