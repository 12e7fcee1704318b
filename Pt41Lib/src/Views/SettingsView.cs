/*
 * Builds the settings page, reading its view model from the binding context and adding settings
 * items, each with a text, an image and the command it runs; the network item is added only on
 * desktop.
 */
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : SharedProjectQuamemex.Views.SettingsViewBase
    {
        #region Variables
        ViewModels.SettingsViewModel _viewModel;
        #endregion

        #region Constructors
        public SettingsView()
        {
            InitializeComponent();

            // Read after InitializeComponent so the context set up there is in place; the cast
            // throws if the context holds another type.
            _viewModel = (ViewModels.SettingsViewModel)BindingContext;

            if (Device.Idiom == TargetIdiom.Desktop)
            {
                // The converter negates IsNoWifiEtherDeviceConnected, so the binding passed to
                // this item yields true only when that flag is false.
                AddSettingsItem(Pt41Strings.NetworkConfiguration,
                                SharedVisualConstants.NetworkImageSource,
                                _viewModel.NetworkDetailPressedCommand, 0,
                                ViewHelper.GetBinding(_viewModel.CurrentApp.AppWidthDataBaseNotGeneric,
                                                      nameof(_viewModel.CurrentApp.AppWidthDataBaseNotGeneric.IsNoWifiEtherDeviceConnected),
                                                      new FunctionsConverter<bool, bool>() { ConvertValueFunc = (b) => !b },
                                                      null));
            }

            // This item and the next are added on every idiom.
            AddSettingsItem(Pt41Strings.ConstantsSettings,
                            SharedVisualConstants.SetConstsImageSource,
                            _viewModel.ConstantsSettingPressedCommand, 1);

            AddSettingsItem(Pt41Strings.AboutDevice,
                           SharedVisualConstants.InfoImageSource,
                           _viewModel.AboutPressedCommand, 2);
        }
        #endregion
    }
}
