/*
 * Fills a grid with a Wi-Fi panel, an Ethernet panel, or both split by a grey line, chosen by the
 * pre-device type in the view model's WifiEther configuration. The constructor takes the view
 * model from the BindingContext, redraws whenever that type changes, and draws once at start. Each
 * panel's buttons run view model commands.
 */
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiOrEtherSelectOldProtocolView : Grid
    {
        private WifiOrEtherSelectOldProtocolViewModel _viewModel;

        public WifiOrEtherSelectOldProtocolView()
        {
            InitializeComponent();
            // The BindingContext must already be a WifiOrEtherSelectOldProtocolViewModel once
            // InitializeComponent returns. Any other type makes this cast throw, and a null one
            // fails on the next line.
            _viewModel = (WifiOrEtherSelectOldProtocolViewModel)BindingContext;
            // The redraw is posted to the main thread because it replaces grid children and rows.
            _viewModel.CurrentApp.WifiEtherConfig.AddPropertyChanged("PreDeviceTypee", (o, args) => Device.BeginInvokeOnMainThread(() => RedrawLayout()));
            // The handler only fires on later changes, so the first layout is drawn here.
            RedrawLayout();
        }

        public void RedrawLayout()
        {
            // Every redraw rebuilds from scratch; without clearing, the stacks and rows from the
            // previous device type would remain in the grid.
            TopGrid.Children.Clear();
            TopGrid.RowDefinitions.Clear();

            switch (_viewModel.CurrentApp.WifiEtherConfig.PreDeviceTypee)
            {
                // The USB and access-point converters, for which SettingsViewModel opens this view, offer both.
                case SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig.PreDeviceType.dtUsbWifi:
                case SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig.PreDeviceType.dtWifiOverAp:
                case SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig.PreDeviceType.WifiAndEther:
                    // The two star rows share the height equally around the 2-unit separator. For
                    // example, 402 units of height give each panel 200.
                    TopGrid.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = new GridLength(2) },
                        new RowDefinition { Height = GridLength.Star },        
                    };
                    ViewHelper.AddElementToGrid(ViewHelper.GetWifiStack(_viewModel.WifiPressedCommand), TopGrid, 0, 0);
                    // A HeightRequest of 2 matches the separator row's height.
                    var layerLine = new ContentView { HeightRequest = 2, BackgroundColor = SharedVisualConstants.GreyColorElementsAndUnselected };
                    ViewHelper.AddElementToGrid(layerLine, TopGrid, 1, 0);
                    ViewHelper.AddElementToGrid(ViewHelper.GetEthStack(_viewModel.EthernetPressedCommand, _viewModel.AdvancedEthernetPressedCommand), TopGrid, 2, 0);
                    break;
                // No rows are defined here, so the single panel at row 0 fills the grid.
                case SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig.PreDeviceType.Wifi:
                    ViewHelper.AddElementToGrid(ViewHelper.GetWifiStack(_viewModel.WifiPressedCommand), TopGrid, 0, 0);
                    break;
                case SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig.PreDeviceType.Ether:
                // Any other or unknown type falls back to the Ethernet-only layout.
                default:
                    ViewHelper.AddElementToGrid(ViewHelper.GetEthStack(_viewModel.EthernetPressedCommand, _viewModel.AdvancedEthernetPressedCommand), TopGrid, 0, 0);
                    break;
            }
        }
    }
}
