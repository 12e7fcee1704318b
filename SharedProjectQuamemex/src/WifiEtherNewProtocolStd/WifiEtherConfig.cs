/*
 * Holds the converter's network and connection settings as properties set through ConfigBase's
 * Set, with one shared static Instance that the message classes read when building requests and
 * write when replies arrive. The [Ignore] attribute keeps SQLite from mapping Instance. The
 * defaults are NotChoosedYet for the pre-device type, DHCP on, and preset access-point
 * credentials.
 */
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers;
using SQLite;

namespace SharedProjectQuamemex.WifiEtherNewProtocolStd
{
    /// <summary>
    /// Settings of the Wi-Fi/Ethernet converter, sent by the Send*WifiEtherMsgResp messages.
    /// </summary>
    public class WifiEtherConfig : ConfigBase
    {
        /// <summary>
        /// The numeric values matter: GetDeviceTypeWifiEtherMsgResp casts a received byte straight
        /// to this enum, so 0 is Pt41, 1 NotChoosedYet and so on up to 6 for Ether, and reordering
        /// the members would change how replies are read.
        /// </summary>
        public enum PreDeviceType
        {
            Pt41,
            NotChoosedYet,
            dtUsbWifi,
            dtWifiOverAp,
            WifiAndEther,
            Wifi,
            Ether
        }

        [Ignore]
        public static WifiEtherConfig Instance { get; set; }

        private bool _isWifiEtherDeviceConnected;
        public bool IsWifiEtherDeviceConnected { get => _isWifiEtherDeviceConnected; set => Set(ref _isWifiEtherDeviceConnected, value); }

        /// <summary>
        /// Starts at NotChoosedYet; a device-type reply overwrites it.
        /// </summary>
        private PreDeviceType _preDeviceType = PreDeviceType.NotChoosedYet;
        public PreDeviceType PreDeviceTypee { get => _preDeviceType; set => Set(ref _preDeviceType, value); }

        private int _wifiEtherFirmwareNumber;
        public int WifiEtherFirmwareNumber { get => _wifiEtherFirmwareNumber; set => Set(ref _wifiEtherFirmwareNumber, value); }

        /// <summary>
        /// Sent as its byte value by SendCommunicationTypeWifiEtherMsgResp.
        /// </summary>
        private WifiConverterDeviceTypeHelper.WifiEtherDeviceType _wifiEtherCommunicationType;
        public WifiConverterDeviceTypeHelper.WifiEtherDeviceType WifiEtherCommunicationType { get => _wifiEtherCommunicationType; set => Set(ref _wifiEtherCommunicationType, value); }

        private bool _isConnectedToWifiNetwork;
        /// <summary>
        /// Written by ConnectToNetworkMsgResp's SaveAction from reply byte 3.
        /// </summary>
        public bool IsConnectedToWifiNetwork { get => _isConnectedToWifiNetwork; set => Set(ref _isConnectedToWifiNetwork, value); }

        private string _ssid;
        /// <summary>
        /// Ssid and WifiNetworkPassword go out as 32-byte text fields, so anything past 32 UTF-8
        /// bytes is cut off.
        /// </summary>
        public string Ssid { get => _ssid; set => Set(ref _ssid, value); }

        private string _wifiNetworkPassword;
        public string WifiNetworkPassword { get => _wifiNetworkPassword; set => Set(ref _wifiNetworkPassword, value); }

        private string _wifiEncoding;
        /// <summary>
        /// Turned into a single byte by CodingHelper.GetCodingByte before sending.
        /// </summary>
        public string WifiEncoding { get => _wifiEncoding; set => Set(ref _wifiEncoding, value); }

        private bool _isApModeSelected;
        public bool IsApModeSelected { get => _isApModeSelected; set => Set(ref _isApModeSelected, value); }

        // The network the converter opens itself in access-point mode.
        private string _apModeSsid = "PT41";
        public string ApModeSSID { get => _apModeSsid; set => Set(ref _apModeSsid, value); }

        private string _apModePassword = "12345678";
        public string ApModePassword { get => _apModePassword; set => Set(ref _apModePassword, value); }

        private bool _isDhcp = true;
        /// <summary>
        /// Sent as 1 or 0 by SendIsDhcpWifiEtherMsgResp.
        /// </summary>
        public bool IsDhcp { get => _isDhcp; set => Set(ref _isDhcp, value); }

        private string _ipAddress;
        /// <summary>
        /// IpAddress, Mask, Gateway and Dns are kept as text and turned into 4 address bytes when
        /// sent; text that yields no 4-byte address is sent as four zeros.
        /// </summary>
        public string IpAddress { get => _ipAddress; set => Set(ref _ipAddress, value); }

        private string _mask;
        public string Mask { get => _mask; set => Set(ref _mask, value); }

        private string _gateway;
        public string Gateway { get => _gateway; set => Set(ref _gateway, value); }

        private string _dns;
        public string Dns { get => _dns; set => Set(ref _dns, value); }
    }
}
