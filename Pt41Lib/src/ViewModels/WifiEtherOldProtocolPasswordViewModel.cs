/*
 * Drives the last step of setting up a Wi-Fi/Ethernet converter on the older protocol. It queues
 * the whole network configuration as messages on the app task queue, then asks the device to start
 * access-point mode, join a Wi-Fi network or use Ethernet. The chosen connect message calls
 * ConnectedToNetworkOrEthernet when done, which on success queues an IP-address query. That
 * query's callback processes the addresses, disconnects, asks the user to unplug the USB cable and
 * returns to the root page. All settings are read from the shared WifiEtherConfig, which the
 * calling screens fill before ConnectToNetworkCommand runs.
 */
using Pt41Lib.Helpers;
using Pt41Lib.Views;
using SharedProjectQuamemex;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps;
using System;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    public class WifiEtherOldProtocolPasswordViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to show connection errors and kept for the life of this instance. IP
        /// processing uses a separate fresh instance.
        /// </summary>
        AdvancedWifiSettingsOldProtocolViewModel advanceViewModel;

        public WifiEtherOldProtocolPasswordViewModel()
        {
            advanceViewModel = new AdvancedWifiSettingsOldProtocolViewModel();
        }

        private Command _advancedSettingsPressedCommand;

        public Command AdvanceSettingsPressedCommand
        {
            get
            {
                // Each command is created on first get and cached, so bindings always receive the
                // same instance. Its can-execute delegate always returns true.
                return _advancedSettingsPressedCommand ?? (_advancedSettingsPressedCommand = new Command(
                    () =>
                    {
                        ((ViewsListGetter)CurrentApp.ViewsGetter).AdvancedWifiSettingsOldProtocolView._viewModel.IsEthernet = false;
                        // The advanced page's view model is switched to Wi-Fi before navigating
                        // there, so the same page can serve both modes.
                        CurrentApp.NavigationManager.NavigateToView(typeof(AdvancedWifiSettingsOldProtocolView), true, false);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _navigateToUsingServerViewCommand;

        public Command NavigateToUsingServerViewCommand
        {
            get
            {
                return _navigateToUsingServerViewCommand ?? (_navigateToUsingServerViewCommand = new Command(
                    async () =>
                    {
                        // Using a server means client mode over Wi-Fi, so AP mode is cleared and
                        // the type is forced to Wi-Fi before the connect sequence reads these
                        // values.
                        CurrentApp.WifiEtherConfig.IsApModeSelected = false;
                        CurrentApp.WifiEtherConfig.WifiEtherCommunicationType = WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Wifi;
                        // The connect command shows its own loading text right after this one.
                        DialogsManager.MyShowLoading(Pt41Strings.Connecting);
                        ConnectToNetworkCommand.Execute(null);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }


        /// <summary>
        /// Completion handler for the single connect or AP message that was queued last. The
        /// loading dialog is hidden first, so the error path and the success path both start with a
        /// clear screen.
        /// </summary>
        private void ConnectedToNetworkOrEthernet(MsgRespWithData obj)
        {
            DialogsManager.MyHideLoading();

            // A failed response goes to the advanced settings view model for display, and the flow
            // stops here without asking for IP addresses.
            if (!obj.IsMsgOk)
            {
                advanceViewModel.ShowWifiEtherErrorIsOccured(obj);
                return;
            }

            DialogsManager.ShowSuccess(Pt41Strings.Connected);
            DialogsManager.MyShowLoading(Pt41Strings.Loading);

            // Once connected, the device is asked for its current IP addresses, and the result
            // arrives in CurrentIpLoadedCallback.
            CurrentApp.AddTaskToBeDone(new GetCurrentIpAddressesMsgRsp { ActionWhenDone = CurrentIpLoadedCallback });
        }

        /// <summary>
        /// Declared async void so it fits the callback signature, which means the message that
        /// calls it cannot await it.
        /// </summary>
        private async void CurrentIpLoadedCallback(MsgRespWithData obj)
        {
            // The addresses are processed first, then the session is closed, and navigation
            // returns to the root page only after the unplug message has been acknowledged.
            await new AdvancedWifiSettingsOldProtocolViewModel().ProcessIpAddressResponse(obj);

            await DisconnectAsync();
            await DialogsManager.ShowOkMessage(Pt41Strings.Disconnect, Pt41Strings.DisconnectUsbCable);
            CurrentApp.NavigationManager.BackToRoot();
        }

        private Command _connectToNetworkCommand;

        public Command ConnectToNetworkCommand
        {
            get
            {
                return _connectToNetworkCommand ?? (_connectToNetworkCommand = new Command(
                    () =>
                    {
                        // The loading text depends on whether AP mode was chosen. It stays up
                        // until ConnectedToNetworkOrEthernet hides it.
                        DialogsManager.MyShowLoading(WifiEtherConfig.Instance.IsApModeSelected ? Pt41Strings.StartApMode : Pt41Strings.ConnectingToNetworkWifiEther);

                        // Messages are queued in this order: communication type, then address,
                        // mask, gateway, DNS, port and DHCP flag, then Wi-Fi encoding, SSID and
                        // password.
                        CurrentApp.AddTaskToBeDone(new SendCommunicationTypeWifiEtherMsgResp());

                        CurrentApp.AddTaskToBeDone(new SendIpAddressWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendMaskWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendGatewayWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendDnsWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendPortNumberWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendIsDhcpWifiEtherMsgResp());

                        CurrentApp.AddTaskToBeDone(new SendWifiEncodingWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendWifiSSIDWifiEtherMsgResp());
                        CurrentApp.AddTaskToBeDone(new SendWifiPasswordWifiEtherMsgResp());

                        // The EEPROM write is queued after every setting message and before the
                        // final connect or AP message.
                        CurrentApp.AddTaskToBeDone(new WriteConstToEEPROM());

                        // AP mode takes precedence over the communication type, and only one final
                        // message is queued, carrying the completion callback. With AP mode off
                        // and a type that is neither Wi-Fi nor Ethernet, no final message is
                        // queued, so no handler runs.
                        if (WifiEtherConfig.Instance.IsApModeSelected)
                        {
                            CurrentApp.AddTaskToBeDone(new SetAccesPointModelWifiEtherMsgResp { ActionWhenDone = ConnectedToNetworkOrEthernet });
                        }
                        else if (WifiEtherConfig.Instance.WifiEtherCommunicationType == WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Wifi)
                        {
                            CurrentApp.AddTaskToBeDone(new ConnectToNetworkMsgResp { ActionWhenDone = ConnectedToNetworkOrEthernet });
                        }
                        else if (WifiEtherConfig.Instance.WifiEtherCommunicationType == WifiConverterDeviceTypeHelper.WifiEtherDeviceType.Ethernet)
                        {
                            CurrentApp.AddTaskToBeDone(new ConnectToEthernetMsgRsp { ActionWhenDone = ConnectedToNetworkOrEthernet });
                        }

                        // Processing starts only after the whole batch is queued. The command
                        // itself does not wait, and results arrive through the callbacks.
                        CurrentApp.RaiseExistingTasksFireForget();
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

    }
}
