using Pt41Lib.DataSenders;
using Pt41Lib.InvalidityChecking;
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.Models;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.WifiEtherNewProtocolStd.MsgRsps.DeviceMsgRsps;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    /// <summary>
    /// Empty view model; it adds no members to ViewModelBase.
    /// </summary>
    public class WifiEtherConfigPageViewModel : ViewModelBase
    {
    }
}
