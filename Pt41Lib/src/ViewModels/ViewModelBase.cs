/*
 * Base view model that provides property-change notification and handles connecting to and
 * disconnecting from a device. To connect, it takes a data sender that is either passed in or
 * chosen by the user (USB on UWP desktop, otherwise Wi-Fi over TCP/IP), hands it to the app's
 * manager, establishes the connection and queues protocol tasks on the app. When the firmware
 * version arrives, a session-start sequence specific to the transport is queued. Once the last
 * password step finishes, counter values taken before and after that sequence are compared; on a
 * mismatch the user chooses whether configuration is read from the device or written to it. Tasks
 * are queued with AddTaskToBeDone and run by RaiseExistingTasks or its fire-and-forget form, so
 * the order of queuing is the order of the chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Pt41Lib.Data;
using Pt41Lib.MsgRsps;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.WifiEtherNewProtocolStd.Models;
using SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps;
using Xamarin.Forms;
using WebModels;


namespace Pt41Lib.ViewModels {
    public abstract class ViewModelBase : INotifyPropertyChanged {
        List<WifiEtherModel> _foundNetworks;
        /// <summary>
        /// Set from the shared protocol counter only when a counter request succeeds;
        /// ServicePasswordVerifiedCallbackAsync compares it with _oldCounter.
        /// </summary>
        uint _newCounter;
        /// <summary>
        /// Captured in FirmwareVersionLoaded before the counter request is queued, so it holds the
        /// value the app had before the session started.
        /// </summary>
        uint _oldCounter;
        public event PropertyChangedEventHandler PropertyChanged;
        public List<WifiEtherModel> FoundNetworks {
            get => _foundNetworks;
            set => Set(ref _foundNetworks, value);
        }

        public App CurrentApp => (App)Application.Current;


        /// <summary>
        /// A new Command is built on every read. It toggles the connection: it disconnects when any
        /// device is connected, otherwise it connects with no preset sender so the user picks one.
        /// </summary>
        public Command ConnectCommand => new Command(async () => {
            if (CurrentApp.ComProtocolConfig.IsAnyDeviceConnected) {
                await DisconnectAsync();
            } else {
                await Connect(true, false);
            }
        }, () => true);

        /// <summary>
        /// Returns at once if a device is already connected. Otherwise it first runs any tasks
        /// already queued, then obtains a sender and queues the connection tasks. A null dataSender
        /// means the user is asked; messagesSendCallback is only forwarded to the Wi-Fi Ether
        /// settings load.
        /// </summary>
        public async Task Connect(bool shouldAskUserAboutDirection, bool isConnectingWifiEther, IDataSender dataSender = null, Action<MsgRespWithData> messagesSendCallback = null) {
            if (CurrentApp.ComProtocolConfig.IsAnyDeviceConnected) {
                return;
            }

            await CurrentApp.RaiseExistingTasks();
            await GetDataSenderFromUserAndSendTasks(dataSender, isConnectingWifiEther, messagesSendCallback);
        }



        /// <summary>
        /// Queues two read requests covering all zones and starts them without waiting for them to
        /// finish.
        /// </summary>
        public void GetCurrentState() {
            CurrentApp.AddTaskToBeDone(new GetAllZonesCurrentTempMessageMsgResp());
            CurrentApp.AddTaskToBeDone(new GetAllZonesTenthsFlagsMessageMsgResp());

            CurrentApp.RaiseExistingTasksFireForget();
        }



        /// <summary>
        /// Does nothing when no device is connected. The loading dialog shown here is hidden only
        /// after the manager has disconnected.
        /// </summary>
        public async Task DisconnectAsync() {
            if (ComProtocolConfig.Instance.IsAnyDeviceConnected) {
                DialogsManager.MyShowLoading(Pt41Strings.DisconnectingLoading);

                if (!WifiEtherConfig.Instance.IsWifiEtherDeviceConnected) { //not sending finish config because it is already sending it after reset from the device
                    CurrentApp.AddTaskToBeDone(new GetCounterMsgResp());
                    CurrentApp.AddTaskToBeDone(new EndConfigurationMsgRsp());

                    await CurrentApp.RaiseExistingTasks();
                }

                // Flags are cleared before the manager disconnects, so code that checks them
                // treats the device as gone while the link is still closing.
                CurrentApp.SetConnectedFlagsToFalse();

                await CurrentApp.manager.DisconnectAsync();

                DialogsManager.MyHideLoading();
                Logger.GetInstance().LogToFile(LogType.Info, "Disconnected");
                DialogsManager.ShowSuccess(Pt41Strings.Disconnected);
            }
        }



        #region notify property changed

        /// <summary>
        /// Returns true only when the value changed. If a caller explicitly passes a null name, the
        /// value is not stored at all. Values that are equal by object.Equals are ignored, so no
        /// event is raised.
        /// </summary>
        public bool Set<T>(ref T storage, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            if (propertyName == null) {
                return false;
            }

            if (object.Equals(storage, value)) {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion notify property changed

        #region Connection

        /// <summary>
        /// Any failure along the way (no sender chosen, connection not established) ends the method
        /// quietly. In those cases the Wi-Fi Ether flag and the task queue are left as they were.
        /// </summary>
        private async Task GetDataSenderFromUserAndSendTasks(IDataSender dataSender, bool isConnectingWifiEther, Action<MsgRespWithData> messagesSendCallback) {
            if (dataSender == null) {
                dataSender = await GetDataSenderFromUserSelection();
            }

            if (dataSender == null) {
                return;
            }

            DialogsManager.MyShowLoading(Pt41Strings.Connecting);


            // The inner sender must be swapped in before EstablishConnection, which uses the
            // manager's sender.
            await CurrentApp.manager.dataSender.SetInnerDataSender(dataSender);

            // On failure the loading dialog is hidden and IsWifiEtherDeviceConnected keeps its old
            // value.
            if (!await CurrentApp.manager.EstablishConnection(isConnectingWifiEther)) {
                DialogsManager.MyHideLoading();
                return;
            }

            CurrentApp.WifiEtherConfig.IsWifiEtherDeviceConnected = isConnectingWifiEther;

            if (!isConnectingWifiEther) {
                CurrentApp.AddTaskToBeDone(new SendSlaveIInfoMsgResp(true), false);
                // FirmwareVersionLoaded continues the chain once the version reply arrives.
                CurrentApp.AddTaskToBeDone(new GetFirmwareVersionMsgResp() { ActionWhenDone = FirmwareVersionLoaded }, true);
            } else {
                DialogsManager.MyShowLoading(Pt41Strings.LoadSettingsFromWifiEther);
                CurrentApp.AddTaskToBeDone(new TestWifiEtherMsgResp(), true);
                // Settings are loaded through a separate view model, which receives the caller's
                // callback.
                new AdvancedWifiSettingsOldProtocolViewModel().LoadSettings(messagesSendCallback);
            }
        }

        private void FirmwareVersionLoaded(MsgRespWithData obj) {
            CurrentApp.AddTaskToBeDone(new GetCurrentTimeMsgRsp());

            if (CurrentApp.manager.dataSender.InnerDataSender is TcpIpDataSender) { //if wifi - start session, do not waste time so not getting counter first
                // Over TCP/IP the counter is not incremented locally, so _oldCounter is the stored
                // value as is.
                _oldCounter = ComProtocolConfig.Instance.Counter;

                CurrentApp.AddTaskToBeDone(new VerifyPasswordMsgResp(), false);
                CurrentApp.AddTaskToBeDone(new GetCounterMsgResp { ActionWhenDone = CounterReceivedCallback }, false);
                CurrentApp.AddTaskToBeDone(new TimeMessageMsgResp(), false);
                CurrentApp.AddTaskToBeDone(new GetServicePasswordMsgResp { Param = 0 }, false);
                CurrentApp.AddTaskToBeDone(new GetServicePasswordMsgResp { Param = 1 }, false);
                CurrentApp.AddTaskToBeDone(new GetServicePasswordMsgResp { Param = 2 }, false);
                CurrentApp.AddTaskToBeDone(new GetServicePasswordMsgResp { ActionWhenDone = ServicePasswordVerifiedCallbackAsync, Param = 3 });
            } else if (CurrentApp.manager.dataSender.InnerDataSender is IUsbDataSender) { //if usb, increment counter, start session, verify and get new counter value, and only then compare counters
                // For example, a stored counter of 5 becomes 6, and 6 is what the device's reply
                // must match.
                ComProtocolConfig.Instance.Counter = ComProtocolConfig.Instance.Counter + 1;
                _oldCounter = ComProtocolConfig.Instance.Counter;

                CurrentApp.AddTaskToBeDone(new SendPasswordEnableMsgResp { Param = 0 });
                CurrentApp.AddTaskToBeDone(new GetCounterMsgResp { ActionWhenDone = CounterReceivedCallback }, false);
                CurrentApp.AddTaskToBeDone(new TimeMessageMsgResp(), false);
                CurrentApp.AddTaskToBeDone(new SendPasswordEnableMsgResp { Param = 1, ActionWhenDone = ServicePasswordVerifiedCallbackAsync });
                // Service mode is set as soon as the USB tasks are queued, not when they succeed.
                ComProtocolConfig.Instance.IsInServiceMode = true;
            }

            CurrentApp.RaiseExistingTasksFireForget();
        }

        /// <summary>
        /// A failed reply leaves _newCounter at whatever it held before, such as the value from an
        /// earlier connection.
        /// </summary>
        private void CounterReceivedCallback(MsgRespWithData result) {
            if (result.IsMsgOk) {
                _newCounter = ComProtocolConfig.Instance.Counter;
            }
        }

        /// <summary>
        /// This runs as an async void callback, so the task runner does not wait for the dialogs
        /// and the transfer below. Nothing happens when the reply is not OK.
        /// </summary>
        private async void ServicePasswordVerifiedCallbackAsync(MsgRespWithData result) {
            if (result.IsMsgOk) {
                DialogsManager.MyHideLoading();

                if (CurrentApp.manager.dataSender.InnerDataSender is TcpIpDataSender) {
                    // When there is no data to compare, the connection is treated as being in
                    // service mode.
                    if (!result.ShouldSendTheData) {
                        ComProtocolConfig.Instance.IsInServiceMode = true;
                    } else {
                        // Compares the password read from the device with the result of
                        // GetSubstringWithLength(4, padding character) applied to the user's
                        // password.
                        ComProtocolConfig.Instance.IsInServiceMode = string.Equals(Pt41SpecificData.GetInstance().AppWidthDataNotGen.ServicePasswordFromDevice, Pt41SpecificData.GetInstance().AppWidthDataNotGen.ServicePasswordSetByUser.GetSubstringWithLength(4, (char)ProtocolConstants.DataPadding));
                    }
                }

                // The counter is reset only after both counter fields have been captured, so the
                // comparison below is not affected.
                ComProtocolConfig.Instance.Counter = 0;

                // Examples: old 6 and new 6 show Connected. Old 1 and new 1, or old 6 and new 7,
                // lead to the direction prompt and a full transfer.
                if (_oldCounter == _newCounter && _oldCounter > 1) { // to be sure that both counters are more than 1 because modules are not updated
                    DialogsManager.ShowSuccess(Pt41Strings.Connected);
                } else {
                    var gettingFromDevice = await GetIsFromDeviceToPcFromUser();

                    DialogsManager.MyShowLoading(gettingFromDevice ? Pt41Strings.GettingDataFromDeviceLoading : Pt41Strings.SendingDataToDeviceLoading);

                    var pt41AllConfigHelper = new Pt41AllConfigHelper();
                    if (gettingFromDevice) {
                        DialogsManager.MyShowLoading(Pt41Strings.GettingDataFromDeviceLoading);
                        await pt41AllConfigHelper.GetDataFromDevice(AllItemsLoadedFromDeviceDoneCallback);

                        CurrentApp.AppData.RaisePropertyChanged("AreZoneDetailElementsEnabled");
                    } else {
                        DialogsManager.MyShowLoading(Pt41Strings.SendingDataToDeviceLoading);
                        await pt41AllConfigHelper.SendAllToDevice(AllItemsSendToDeviceDoneCallback);
                    }
                }
            }
        }

        /// <summary>
        /// A dismissed sheet (null) counts as Device to PC, so the device's configuration is read.
        /// </summary>
        private async Task<bool> GetIsFromDeviceToPcFromUser() {
            var selectedItem = (await DialogsManager.DisplayActionSheet(value: s => s, title: Pt41Strings.DataTransferDirectionTitle, list: new List<string> { Pt41Strings.DeviceToPc, Pt41Strings.PcToDevice })).Data;
            if (selectedItem == null) {
                return true;
            }

            return selectedItem == Pt41Strings.DeviceToPc;
        }


        /// <summary>
        /// USB is offered only on UWP desktop. Any other answer there falls through to the Wi-Fi
        /// settings step.
        /// </summary>
        private async Task<IDataSender> GetDataSenderFromUserSelection() {
            Logger.GetInstance().LogToFile(LogType.Info, "connecting");
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.UWP && Xamarin.Forms.Device.Idiom == TargetIdiom.Desktop) {
                var answer = await DialogsManager.DisplayActionSheet(value: s => s, title: Pt41Strings.ConnectUsing, list: new List<string> { Pt41Strings.Usb, Pt41Strings.Wifi });
                if (answer.Data == Pt41Strings.Usb) {
                    return DependencyService.Get<IUsbDataSender>();
                }
            }

            // A false result gives null, which makes GetDataSenderFromUserAndSendTasks stop
            // without connecting.
            if (!await DialogsManager.LetUserDoWifiSettings()) {
                return null;
            }

            // Uses the IP address and port of the device currently selected in the app data.
            return TcpIpDataSender.GetInstance(IpAddressHelper.LoadIpAddressFromString(CurrentApp.AppWidthDataBaseNotGeneric.SelectedDevice.IpAddress), CurrentApp.AppWidthDataBaseNotGeneric.SelectedDevice.PortNumber);
        }

        /// <summary>
        /// On failure the loading dialog is left showing.
        /// </summary>
        private void AllItemsSendToDeviceDoneCallback(bool result) {
            if (!result) {
                return;
            }

            DialogsManager.MyHideLoading();
            DialogsManager.ShowSuccess(Pt41Strings.Connected);
        }

        /// <summary>
        /// Same handling as the send callback: on failure the loading dialog stays visible and no
        /// success message is shown.
        /// </summary>
        private void AllItemsLoadedFromDeviceDoneCallback(bool result) {
            if (!result) {
                return;
            }

            DialogsManager.MyHideLoading();
            DialogsManager.ShowSuccess(Pt41Strings.Connected);
        }
        #endregion
    }
}
