using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Pages;
using WebModels;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// App-wide data that does not depend on the program type: the selected device, the top-bar
    /// title, the loading text and the passwords exchanged with the device.
    /// </summary>
    public class AppWidthDataBaseNotGeneric : INotifyPropertyChanged
    {
        readonly Dictionary<Type, Func<string>> _getTitleDict;
        string _loadingText;
        string _passwordFromDevice;
        string _servicePasswordFromDevice;
        string _servicePasswordSetByUser;
        double _desiredLoginHeight;
        double _desiredLoginWidth;

        public AppWidthDataBaseNotGeneric(Dictionary<Type, Func<string>> getTitleDict)
        {
            _getTitleDict = getTitleDict;
            SelectedDevice = new DeviceModelBase();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceModelBase SelectedDevice { get; }

        /// <summary>
        /// The title of the view NavigationManager shows in front; empty when it has none.
        /// </summary>
        public string Title
        {
            get
            {
                var viewType = ((AppBase)Application.Current).NavigationManager?.FrontViewType;
                return viewType != null && _getTitleDict.TryGetValue(viewType, out var getTitle) ? getTitle() : string.Empty;
            }
        }

        /// <summary>
        /// A device is connected, and not over the Wi-Fi/Ethernet converter protocol.
        /// </summary>
        public bool IsNoWifiEtherDeviceConnected => ComProtocolConfig.Instance.IsAnyDeviceConnected && !((AppBase)Application.Current).WifiEtherConfig.IsWifiEtherDeviceConnected;

        public string LoadingText { get => _loadingText; set => Set(ref _loadingText, value); }
        public string PasswordFromDevice { get => _passwordFromDevice; set => Set(ref _passwordFromDevice, value); }
        public string ServicePasswordFromDevice { get => _servicePasswordFromDevice; set => Set(ref _servicePasswordFromDevice, value); }
        public string ServicePasswordSetByUser { get => _servicePasswordSetByUser; set => Set(ref _servicePasswordSetByUser, value); }
        public double DesiredLoginHeight { get => _desiredLoginHeight; set => Set(ref _desiredLoginHeight, value); }
        public double DesiredLoginWidth { get => _desiredLoginWidth; set => Set(ref _desiredLoginWidth, value); }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                RaisePropertyChanged(propertyName);
            }
        }
    }
}
