using Pt41Lib.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiEtherOldProtocolPasswordView : Grid
    {
        readonly WifiEtherOldProtocolPasswordViewModel _viewModel;

        public WifiEtherOldProtocolPasswordView()
        {
            InitializeComponent();
            _viewModel = (WifiEtherOldProtocolPasswordViewModel)BindingContext;

            // Access point mode takes the converter's own SSID and password, then runs the same
            // connect sequence as a network.
            ApModeButton.Command = new Command(() => _viewModel.CurrentApp.AppSpecificData.ActivateApMode());
        }
    }
}
