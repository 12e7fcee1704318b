using System;
using System.Linq;
using System.Threading.Tasks;
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    /// <summary>
    /// The converter's IP settings: read them from it, write them to it, and test that it answers.
    /// </summary>
    public class AdvancedWifiSettingsOldProtocolViewModel : ViewModelBase
    {
        bool _isEthernet;
        /// <summary>
        /// Set by the view that opens the settings; the Wi-Fi-only fields hide for Ethernet.
        /// </summary>
        public bool IsEthernet { get => _isEthernet; set => Set(ref _isEthernet, value); }

        /// <summary>
        /// The picker's index: 0 is DHCP, 1 a static address.
        /// </summary>
        public int SelectedDhcpIndex
        {
            get => WifiEtherConfig.Instance.IsDhcp ? 0 : 1;
            set
            {
                WifiEtherConfig.Instance.IsDhcp = value == 0;
                RaisePropertyChanged();
            }
        }

        Command _loadSettingsCommand;
        public Command LoadSettingsCommand => _loadSettingsCommand ?? (_loadSettingsCommand = new Command(() =>
        {
            DialogsManager.MyShowLoading(Pt41Strings.LoadSettingsFromWifiEther);
            LoadSettings(msg => DialogsManager.MyHideLoading());
        }));

        Command _saveSettingsCommand;
        public Command SaveSettingsCommand => _saveSettingsCommand ?? (_saveSettingsCommand = new Command(() =>
        {
            DialogsManager.MyShowLoading(Pt41Strings.Saving);
            CurrentApp.AddTaskToBeDone(new SendIsDhcpWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new SendIpAddressWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new SendMaskWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new SendGatewayWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new SendDnsWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new SendPortNumberWifiEtherMsgResp());
            // Only the EEPROM write, queued last, reports back, so it tells how the batch ended.
            CurrentApp.AddTaskToBeDone(new WriteConstToEEPROM { ActionWhenDone = msg => ShowResult(msg, Pt41Strings.Ok) }, true);
        }));

        Command _doTestCommand;
        public Command DoTestCommand => _doTestCommand ?? (_doTestCommand = new Command(() =>
        {
            DialogsManager.MyShowLoading(Pt41Strings.Working);
            CurrentApp.AddTaskToBeDone(new TestWifiEtherMsgResp { ActionWhenDone = msg => ShowResult(msg, Pt41Strings.Connected) }, true);
        }));

        void ShowResult(MsgRespWithData msg, string successText)
        {
            DialogsManager.MyHideLoading();
            if (msg.IsMsgOk)
            {
                DialogsManager.ShowSuccess(successText);
            }
            else
            {
                ShowWifiEtherErrorIsOccured(msg);
            }
        }

        /// <summary>
        /// Reads the converter's port, its kind and firmware number and the addresses it uses, then
        /// calls back with the address reply. The converter has no other settings to read back.
        /// </summary>
        public void LoadSettings(Action<MsgRespWithData> callback)
        {
            CurrentApp.AddTaskToBeDone(new GetPortNumberWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new GetDeviceTypeWifiEtherMsgResp());
            CurrentApp.AddTaskToBeDone(new GetCurrentIpAddressesMsgRsp
            {
                ActionWhenDone = async msg =>
                {
                    await ProcessIpAddressResponse(msg);
                    callback?.Invoke(msg);
                }
            }, true);
        }

        public void ShowWifiEtherErrorIsOccured(MsgRespWithData msg)
        {
            DialogsManager.ShowError(Pt41Strings.Error);
        }

        /// <summary>
        /// The reply holds IP, mask, gateway and DNS, 4 bytes each from byte 3. They fill the
        /// converter settings, and the IP becomes the address the app connects to.
        /// </summary>
        public async Task ProcessIpAddressResponse(MsgRespWithData msg)
        {
            if (!msg.IsMsgOk)
            {
                ShowWifiEtherErrorIsOccured(msg);
                return;
            }

            Func<int, string> address = offset => string.Join(".", msg.Response.Skip(offset).Take(4));
            WifiEtherConfig.Instance.IpAddress = address(3);
            WifiEtherConfig.Instance.Mask = address(7);
            WifiEtherConfig.Instance.Gateway = address(11);
            WifiEtherConfig.Instance.Dns = address(15);

            var device = CurrentApp.AppWidthDataBaseNotGeneric.SelectedDevice;
            device.IpAddress = WifiEtherConfig.Instance.IpAddress;
            await CurrentApp.AppSpecificData.UsedDevicesRepositoryBase.SaveItemBasedOnName(device);
        }
    }
}
