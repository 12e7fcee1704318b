/*
 * Builds the day editor in code for AppData.SelectedDayData. There is one row per time/temperature
 * entry, holding a time picker and a 0.5-step slider, both bound two-way to the entry model, plus
 * a label that echoes the slider. The rows are rebuilt whenever the selected day changes.
 * SaveCommand writes the edited entries through the repository, has the zone recompute, queues the
 * controller messages and raises SelectedProgramForEditing, which ProgramDetailView redraws on.
 */
using System.Linq;
using Pt41Lib.AppSpecificValueConverters;
using Pt41Lib.Data;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.SkiasVisuals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    /// <summary>
    /// Edits the time and temperature of the edited day's entries; Confirm saves and sends them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DayDetailView : Grid
    {
        readonly MainPageViewModel _viewModel;

        public DayDetailView()
        {
            InitializeComponent();
            // The view model is read from BindingContext right after InitializeComponent; the cast
            // throws if that context is not a MainPageViewModel.
            _viewModel = (MainPageViewModel)BindingContext;
            SaveButton.Command = SaveCommand;

            // Only a change of the selected day rebuilds the rows. BeginInvokeOnMainThread posts
            // the redraw so it runs on the UI thread, whichever thread raised the change.
            _viewModel.CurrentApp.AppData.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(AppWidthData.SelectedDayData))
                {
                    Device.BeginInvokeOnMainThread(RedrawLayout);
                }
            };
            // Draws once now, for the day already selected when the view is created.
            RedrawLayout();
        }

        public void RedrawLayout()
        {
            // The stack is cleared before the null check, so with no zone or day it stays empty,
            // while the title keeps its last binding.
            EntriesStack.Children.Clear();

            var zone = _viewModel.CurrentApp.AppData.SelectedProgramForEditing;
            var day = _viewModel.CurrentApp.AppData.SelectedDayData;
            if (zone == null || day == null)
            {
                return;
            }

            // The title follows the zone's Name, so a rename updates it, while the day text is
            // fixed as the converter parameter; Name "Zone 3" and DayText "Monday" give "Zone 3 -
            // Monday".
            TitleLabel.SetBinding(Label.TextProperty, new Binding(nameof(zone.Name), converter: new ZoneNameToDayDetailTitleConverter(), converterParameter: day.DayText, source: zone));

            foreach (var entry in day.TimeTemperatureEntryes)
            {
                var timePicker = new TimePicker { Format = "HH:mm", VerticalOptions = LayoutOptions.Center };
                // The two-way bindings write straight into the entry models in memory; nothing
                // reaches the database until SaveCommand runs.
                timePicker.SetBinding(TimePicker.TimeProperty, new Binding(nameof(TimeTemperatureEntryModel.Time), BindingMode.TwoWay, source: entry));

                // The slider spans the current protocol range; a range change later clamps the
                // stored entries (App.MinMaxChanged) and the next redraw takes the new ends.
                var temperatureSlider = new StepSlider<double>
                {
                    Style = SharedVisualConstants.GetStepSliderTempStyle<double>(),
                    Step = 0.5,
                    MinValue = ComProtocolConfig.Instance.TempRangeMin,
                    MaxValue = ComProtocolConfig.Instance.TempRangeMax,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                temperatureSlider.SetBinding(StepSlider<double>.ValueProperty, new Binding(nameof(TimeTemperatureEntryModel.Temperature), BindingMode.TwoWay, source: entry));

                var temperatureLabel = new Label { Style = SharedVisualConstants.LabelWhiteStyle, VerticalOptions = LayoutOptions.Center };
                // The label is bound to the slider's Value rather than to the entry, formatted to
                // one decimal, so 21.5 shows as "21.5°".
                temperatureLabel.SetBinding(Label.TextProperty, new Binding(StepSlider<double>.ValueProperty.PropertyName, stringFormat: "{0:F1}°", source: temperatureSlider));

                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(timePicker);
                row.Children.Add(temperatureSlider);
                row.Children.Add(temperatureLabel);
                EntriesStack.Children.Add(row);
            }
        }

        Command _saveCommand;
        /// <summary>
        /// Does for the edited day what copying a day does for its targets: stores the entries,
        /// lets the zone take its new program temperature and sends the day and the auto
        /// temperatures.
        /// </summary>
        public Command SaveCommand => _saveCommand ?? (_saveCommand = new Command(async () =>
        {
            var app = _viewModel.CurrentApp;
            var zone = app.AppData.SelectedProgramForEditing;
            var day = app.AppData.SelectedDayData;
            // With no zone or day selected, Confirm does nothing: nothing is saved and no message
            // is queued.
            if (zone == null || day == null)
            {
                return;
            }

            // All of the day's entries are written in one call from a list snapshot of the
            // collection, before the zone recomputes from them.
            await Pt41SpecificData.GetInstance().Repositories.TimeTempRepository.SaveItemsAsync(day.TimeTemperatureEntryes.ToList());
            zone.ProgramCouldHaveChanged();

            // The day is sent by its weekday number, the int cast of its MyDayOfWeek value. It is
            // queued ahead of the all-zones auto temperatures, which the recomputation just above
            // may have changed.
            app.AddTaskToBeDone(new SendDayDataMsgResp(zone, (int)day.Day), true);
            app.AddTaskToBeDone(new MsgRsps.SendAllZonesAutoMsgResp(false), false);

            // The program view reads the edited zone again.
            app.AppData.RaisePropertyChanged(nameof(AppWidthData.SelectedProgramForEditing));
        }));
    }
}
