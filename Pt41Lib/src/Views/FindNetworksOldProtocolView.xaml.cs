/*
 * Lists the networks found by the view model's scan as tappable rows. The list is rebuilt in full
 * from FoundNetworks whenever that list or SelectedNetwork changes. A tap passes the row's network
 * to NetworkSelectedCommand. The highlight follows whatever SelectedNetwork holds at the next
 * redraw.
 */
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindNetworksOldProtocolView : Grid
    {
        readonly FindNetworksOldProtocolViewModel _viewModel;

        public FindNetworksOldProtocolView()
        {
            InitializeComponent();
            // The view model comes from the BindingContext set up by InitializeComponent; the cast
            // throws for any other type.
            _viewModel = (FindNetworksOldProtocolViewModel)BindingContext;

            // The scan result arrives in a message callback, off the UI thread.
            _viewModel.PropertyChanged += (sender, args) =>
            {
                // Every other property change is ignored, so only these two rebuild the rows.
                if (args.PropertyName == nameof(_viewModel.FoundNetworks) || args.PropertyName == nameof(_viewModel.SelectedNetwork))
                {
                    Device.BeginInvokeOnMainThread(RedrawNetworks);
                }
            };
            // Draws any scan result the view model already holds when the view is created.
            RedrawNetworks();
        }

        /// <summary>
        /// One row per scanned network; the selected one is highlighted and a tap selects a row.
        /// </summary>
        public void RedrawNetworks()
        {
            // Clearing first means a null FoundNetworks leaves an empty list instead of stale
            // rows.
            NetworksStack.Children.Clear();
            if (_viewModel.FoundNetworks == null)
            {
                return;
            }

            foreach (var network in _viewModel.FoundNetworks)
            {
                // The static Equals also copes with a null SelectedNetwork, so no row is
                // highlighted until one is chosen.
                var row = new StackLayout
                {
                    HeightRequest = 50,
                    Margin = new Thickness(0, 1, 0, 1),
                    BackgroundColor = Equals(network, _viewModel.SelectedNetwork) ? SharedVisualConstants.SelectedBlueBgColor : SharedVisualConstants.PageBackground
                };
                row.Children.Add(new Label
                {
                    Text = network.SSID,
                    Margin = new Thickness(10, 0, 0, 0),
                    Style = SharedVisualConstants.LabelWhiteStyle,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                // The tap sits on the row rather than the label, so the whole 50-unit strip is the
                // target, with the network as the command parameter.
                row.GestureRecognizers.Add(new TapGestureRecognizer { Command = _viewModel.NetworkSelectedCommand, CommandParameter = network });
                NetworksStack.Children.Add(row);
            }
        }
    }
}
