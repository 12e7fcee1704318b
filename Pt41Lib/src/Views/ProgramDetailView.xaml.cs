/*
 * Draws the week of AppData.SelectedProgramForEditing as one row per DayDataModel in
 * zone.DayDatas. Each entry is a label bound one-way to its Temperature, with the time fixed when
 * the row is drawn. The rows are rebuilt on construction, on each change of that property and
 * whenever the view is attached to a parent. A tap stores the day in AppData.SelectedDayData,
 * which DayDetailView reads and listens to, and then navigates there.
 */
using Pt41Lib.AppSpecificValueConverters;
using Pt41Lib.Data;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    /// <summary>
    /// The edited zone's week: one row per day with its time/temperature entries. Tapping a day
    /// makes it the edited day and opens the day detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgramDetailView : Grid
    {
        readonly ProgramDetailViewModel _viewModel;

        public ProgramDetailView()
        {
            InitializeComponent();
            // The view model is cast from the BindingContext set up by InitializeComponent; any
            // other type throws.
            _viewModel = (ProgramDetailViewModel)BindingContext;

            // Raised when another zone is selected and after a day of the zone is saved.
            _viewModel.CurrentApp.AppData.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(AppWidthData.SelectedProgramForEditing))
                {
                    // The redraw is posted to the main thread, whichever thread raised the change.
                    Device.BeginInvokeOnMainThread(RedrawLayout);
                }
            };
            RedrawLayout();
        }

        // Redrawn each time it is shown: days read from the controller or copied meanwhile raise nothing.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // OnParentSet also fires when the view is removed, with Parent null; no redraw is done
            // then.
            if (Parent != null)
            {
                RedrawLayout();
            }
        }

        public void RedrawLayout()
        {
            // Clearing first leaves the list empty when no zone is selected.
            DaysStack.Children.Clear();

            var zone = _viewModel.CurrentApp.AppData.SelectedProgramForEditing;
            if (zone == null)
            {
                return;
            }

            // One converter instance serves every label, since it keeps no state.
            var entryTextConverter = new AddTextToNewLineConverter();
            foreach (var day in zone.DayDatas)
            {
                var row = new StackLayout
                {
                    BackgroundColor = SharedVisualConstants.PageBackground,
                    Margin = new Thickness(0, 1, 0, 1),
                    Padding = new Thickness(10, 5, 10, 5)
                };
                row.Children.Add(new Label { Text = day.DayText, Style = SharedVisualConstants.LabelWhiteStyle, FontAttributes = FontAttributes.Bold });

                var entriesStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var entry in day.TimeTemperatureEntryes)
                {
                    // Two lines per entry: the time, then the temperature, e.g. "06:00" and "21.5°".
                    var entryLabel = new Label
                    {
                        Style = SharedVisualConstants.LabelBlueStyle,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    // The binding runs the converter first and then stringFormat, so Time 06:00
                    // and Temperature 21.5 give "06:00\n21.5°". Only Temperature is live: a
                    // changed time shows at the next redraw.
                    entryLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTemperatureEntryModel.Temperature), converter: entryTextConverter, converterParameter: entry.Time.ToString(@"hh\:mm"), stringFormat: "{0}°", source: entry));
                    entriesStack.Children.Add(entryLabel);
                }
                row.Children.Add(entriesStack);

                // The whole row takes the tap, with its day model as the command parameter.
                row.GestureRecognizers.Add(new TapGestureRecognizer { Command = DaySelectedCommand, CommandParameter = day });
                DaysStack.Children.Add(row);
            }
        }

        Command<DayDataModel> _daySelectedCommand;
        public Command<DayDataModel> DaySelectedCommand => _daySelectedCommand ?? (_daySelectedCommand = new Command<DayDataModel>(DaySelectedCommandExecute));

        void DaySelectedCommandExecute(DayDataModel day)
        {
            // The day is stored before navigating, so the day editor finds it whether it is built
            // now or already listening for the change.
            _viewModel.CurrentApp.AppData.SelectedDayData = day;
            _viewModel.CurrentApp.NavigationManager.NavigateToView(new NavigationItem(typeof(ZonesMainListScroll), typeof(DayDetailView), false, false), true);
        }
    }
}
