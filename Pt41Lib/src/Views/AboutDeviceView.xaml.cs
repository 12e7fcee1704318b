using Pt41Lib.ViewModels;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutDeviceView : ScrollView
    {
        readonly AboutDeviceViewModel _viewModel;

        public AboutDeviceView()
        {
            InitializeComponent();
            _viewModel = (AboutDeviceViewModel)BindingContext;

            TopStack.Children.Insert(0, ViewHelper.GetDetailHeaderLabelLayout(new Binding { Source = SharedVisualConstants.InfoImageSource }, Pt41Strings.AboutDevice, true));

            // The version holds the major number in its high byte and the minor in its low byte.
            FirmwareLabel.SetBinding(Label.TextProperty, new Binding("CurrentApp.AppWidthDataBaseNotGeneric.SelectedDevice.FirmwareVersion",
                converter: new FunctionsConverter<uint, string> { ConvertValueFunc = version => string.Format("FW {0}.{1}", version >> 8, version & 0xFF) }));

            // The items must be in place before the index is bound: a picker without items
            // coerces its index to -1, which the two-way binding would store as the language.
            LanguagePicker.ItemsSource = _viewModel.LanguagesPickerItems;
            LanguagePicker.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(SharedConfig.LanguageIndex), BindingMode.TwoWay, source: _viewModel.CurrentApp.SharedConfig));
        }
    }
}
