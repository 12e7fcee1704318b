using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.Helpers
{
    /// <summary>
    /// Picks the communication type that the detected Wi-Fi/Ethernet converter supports.
    /// </summary>
    public class WifiConverterDeviceTypeHelper
    {
        public enum WifiEtherDeviceType
        {
            Edit255,
            Wifi,
            Ethernet
        }

        private readonly WifiEtherDeviceType _defaultType;

        public WifiConverterDeviceTypeHelper(WifiEtherDeviceType defaultType)
        {
            _defaultType = defaultType;
        }

        /// <summary>
        /// A Wi-Fi-only or Ethernet-only converter gets its type; any other keeps the type given at construction.
        /// </summary>
        public void LoadDict()
        {
            var config = WifiEtherConfig.Instance;
            if (config == null)
            {
                return;
            }
            switch (config.PreDeviceTypee)
            {
                case WifiEtherConfig.PreDeviceType.Wifi:
                case WifiEtherConfig.PreDeviceType.dtUsbWifi:
                case WifiEtherConfig.PreDeviceType.dtWifiOverAp:
                    config.WifiEtherCommunicationType = WifiEtherDeviceType.Wifi;
                    break;
                case WifiEtherConfig.PreDeviceType.Ether:
                    config.WifiEtherCommunicationType = WifiEtherDeviceType.Ethernet;
                    break;
                default:
                    config.WifiEtherCommunicationType = _defaultType;
                    break;
            }
        }
    }
}
