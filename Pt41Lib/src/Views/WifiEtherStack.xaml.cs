/*
 * A Grid that switches the same three child views between a one-column scrolling stack and a
 * two-column split. The layout is recomputed whenever the global Wi-Fi or device-connection flags
 * change. The layout is rebuilt only when the computed column count differs from the stored one.
 * Changes to the view model's FoundNetworks list are passed on through a private event.
 */
using System;
using System.Collections.Generic;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using SharedProjectQuamemex.WifiEtherNewProtocolStd.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiEtherStack : Grid
    {
        #region Constructor

        public WifiEtherStack()
        {
            InitializeComponent();
            // InitializeComponent must leave a WifiEtherConfigPageViewModel as BindingContext, or
            // this cast throws.
            _viewModel = (WifiEtherConfigPageViewModel)BindingContext;

            // Both flag changes rerun the layout choice; the sender and args passed are ignored by
            // OnSizeChanged.
            WifiEtherConfig.Instance.AddPropertyChanged(nameof(WifiEtherConfig.IsConnectedToWifiNetwork), (o, args) =>
            {
                OnSizeChanged(this, null);
            });
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.IsAnyDeviceConnected), (o, args) =>
            {
                OnSizeChanged(this, null);
            });

            _viewModel.PropertyChanged += WifiEtherPropertyChanged;
        }

        #endregion

        private void WifiEtherPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only FoundNetworks changes are forwarded; all other property changes are ignored.
            if (String.Equals(e.PropertyName, nameof(_viewModel.FoundNetworks)))
            {
                Handler?.Invoke(this, _viewModel.FoundNetworks);
            }
        } 

        #region Private Methods

        private void OnSizeChanged(object sender, EventArgs e)
        {
            var columnCount = 0;

            // For example, width 1000 with a device connected and no Wi-Fi network gives 2
            // columns, while width 900 or an active Wi-Fi connection gives 1.
            if (Width > 950 && ComProtocolConfig.Instance.IsAnyDeviceConnected && !WifiEtherConfig.Instance.IsConnectedToWifiNetwork)
            {
                columnCount = 2;
            }
            else
            {
                columnCount = 1;
            }
            // _colCount starts at 0, so the first call always builds the layout, and later calls
            // with an unchanged count leave the children untouched.
            if (columnCount != _colCount) {
                _colCount = columnCount;

                // Clearing first detaches the reused views from their old containers before they
                // are added to new ones.
                Children.Clear();

                if (_colCount == 1) {
                    ColumnDefinitions = new ColumnDefinitionCollection {new ColumnDefinition {Width = GridLength.Star}};

                    var stack = new StackLayout();

                    stack.Children.Add(_configTypeStack);
                    stack.Children.Add(_wifiSettingsContent);
                    stack.Children.Add(_avaiableNetworksContent);

                    var content = new ScrollView { Content = stack };

                    Children.Add(content);
                }
                else if (_colCount == 2) {
                    ColumnDefinitions = new ColumnDefinitionCollection {new ColumnDefinition {Width = GridLength.Star}, new ColumnDefinition {Width = GridLength.Star}};

                    var stack = new StackLayout();

                    stack.Children.Add(_configTypeStack);
                    stack.Children.Add(_wifiSettingsContent);

                    ViewHelper.AddElementToGrid(new ScrollView {Content = stack}, this, 0, 0);
                    ViewHelper.AddElementToGrid(_avaiableNetworksContent, this, 0, 1);
                }
            }
        }

        #endregion

        private readonly WifiEtherConfigPageViewModel _viewModel;
        private int _colCount;

        private event EventHandler<List<WifiEtherModel>> Handler;

        /// <summary>
        /// These three views are created once and moved between layouts on every rebuild.
        /// </summary>
        private readonly StackLayout _configTypeStack = new StackLayout();
        private readonly ContentView _wifiSettingsContent = new ContentView();
        private readonly ContentView _avaiableNetworksContent = new ContentView();

    }

}
