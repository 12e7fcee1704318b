/*
 * Builds a Grid that takes its view model from BindingContext, passes that model's commands and
 * bindings to a shared generator for the advanced Wi-Fi settings stack, and adds the result to
 * TopStack.
 */
using Pt41Lib.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels;
using ViewGenerators = SharedProjectQuamemex.VisualElementsNoSkiaEfModels.ViewGenerators;
using SharedProjectQuamemex.ValueConverters;
using SharedProjectQuamemex.Helpers;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedWifiSettingsOldProtocolView : Grid
    {
        public AdvancedWifiSettingsOldProtocolViewModel _viewModel;        
        public AdvancedWifiSettingsOldProtocolView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the cast reads BindingContext as set by then;
            // the cast throws if it holds another type.
            _viewModel = (AdvancedWifiSettingsOldProtocolViewModel)BindingContext;

            // The last argument builds a binding on IsEthernet that is inverted, so true yields
            // false.
            var contentView = ViewGenerators.WifiEtherStackGenerator.GetAdvancedWifiSettingsStack(
                _viewModel.LoadSettingsCommand,
                _viewModel.SaveSettingsCommand,
                _viewModel.DoTestCommand,
                new Binding { Source = _viewModel, Path = nameof(_viewModel.SelectedDhcpIndex) },
                () => ViewHelper.GetBinding(
                    _viewModel,
                    nameof(_viewModel.IsEthernet),
                    new FunctionsConverter<bool, bool> { ConvertValueFunc = (bool isEthernet) => !isEthernet }));

            TopStack.Children.Add(contentView);
        }
    }
}
