/*
 * Backs the screen where the user picks Wi-Fi or Ethernet for an older-protocol converter, and
 * each choice writes into the shared WifiEtherConfig. Wi-Fi queues the communication type and
 * opens the network search page once that message is done. Ethernet clears AP mode and runs the
 * full connect sequence of the password view model at once. Advanced Ethernet opens the advanced
 * settings page in Ethernet mode.
 */
using Pt41Lib.Data;
using Pt41Lib.Helpers;
using Pt41Lib.Views;
using SharedProjectQuamemex;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    public class WifiOrEtherSelectOldProtocolViewModel : ViewModelBase
    {
        private Command _wifiPressedCommand;

        public Command WifiPressedCommand
        {
            get
            {
                return _wifiPressedCommand ?? (_wifiPressedCommand = new Command(
                    () =>
                    {
                        // The loading dialog is hidden only in the completion callback, so
                        // navigation to the network search happens once the message is done.
                        DialogsManager.MyShowLoading(Pt41Strings.Working);
                        CurrentApp.WifiEtherConfig.WifiEtherCommunicationType = WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Wifi;
                        CurrentApp.AddTaskToBeDone(new SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps.SendCommunicationTypeWifiEtherMsgResp { ActionWhenDone = (data) =>
                        {
                            DialogsManager.MyHideLoading();
                            CurrentApp.NavigationManager.NavigateToView(typeof(FindNetworksOldProtocolView), true, false);
                        }
                        });
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _ethernetPressedCommand;

        public Command EthernetPressedCommand
        {
            get
            {
                return _ethernetPressedCommand ?? (_ethernetPressedCommand = new Command(
                    () =>
                    {
                        // Ethernet skips the network search. AP mode is cleared and the type is
                        // set before the connect command runs, because that command reads both
                        // values to pick its final message.
                        CurrentApp.WifiEtherConfig.IsApModeSelected = false;
                        CurrentApp.WifiEtherConfig.WifiEtherCommunicationType = WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Ethernet;
                        // The new instance is not stored anywhere, but the queued messages'
                        // callbacks still reach it because their delegates reference it.
                        new WifiEtherOldProtocolPasswordViewModel().ConnectToNetworkCommand.Execute(null);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _advancedEthernetPressedCommand;

        public Command AdvancedEthernetPressedCommand
        {
            get
            {
                return _advancedEthernetPressedCommand ?? (_advancedEthernetPressedCommand = new Command(
                    () =>
                    {
                        ((ViewsListGetter)CurrentApp.ViewsGetter).AdvancedWifiSettingsOldProtocolView._viewModel.IsEthernet = true;
                        // IsEthernet is set on the advanced page's view model before navigating,
                        // so the same page serves both Wi-Fi and Ethernet.
                        CurrentApp.NavigationManager.NavigateToView(typeof(AdvancedWifiSettingsOldProtocolView), true, false);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }
    }
}
