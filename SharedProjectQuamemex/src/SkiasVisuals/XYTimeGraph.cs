/*
 * Shows one Day of a ProgramModel as a row of labels and rebuilds them whenever the program, the
 * day or the bounds change. The view subscribes to the current program's PropertyChanged and drops
 * the old one's handler when Program is replaced. Refresh always clears the row first, so a
 * missing program, day or entry list leaves it empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SharedProjectQuamemex.CustomTypes.DayOfWeek;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // The time/temperature entries of Program's Day in time order, one Label "06:00 21.0" each,
    // the temperatures held between Min and Max. A tap runs TappedOnEnabledCommand while enabled.
    public class XYTimeGraph : ContentView
    {
        /// <summary>
        /// The callback receives both the old and the new program so it can move the subscription
        /// from one to the other.
        /// </summary>
        public static readonly BindableProperty ProgramProperty = BindableProperty.Create(nameof(Program), typeof(ProgramModel), typeof(XYTimeGraph),
            propertyChanged: (b, o, n) => ((XYTimeGraph)b).OnProgramChanged((ProgramModel)o, (ProgramModel)n));
        public static readonly BindableProperty DayProperty = BindableProperty.Create(nameof(Day), typeof(MyDayOfWeek), typeof(XYTimeGraph), default(MyDayOfWeek),
            propertyChanged: (b, o, n) => ((XYTimeGraph)b).Refresh());
        public static readonly BindableProperty MinProperty = BindableProperty.Create(nameof(Min), typeof(double), typeof(XYTimeGraph), 0d,
            propertyChanged: (b, o, n) => ((XYTimeGraph)b).Refresh());
        public static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max), typeof(double), typeof(XYTimeGraph), 0d,
            propertyChanged: (b, o, n) => ((XYTimeGraph)b).Refresh());
        public static readonly BindableProperty TappedOnEnabledCommandProperty = BindableProperty.Create(nameof(TappedOnEnabledCommand), typeof(ICommand), typeof(XYTimeGraph));

        readonly StackLayout _entriesStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Spacing = 12 };

        public XYTimeGraph()
        {
            Content = _entriesStack;
            var tap = new TapGestureRecognizer();
            // IsEnabled is read at tap time, so a disabled graph ignores taps.
            tap.Tapped += (s, e) =>
            {
                if (IsEnabled)
                {
                    TappedOnEnabledCommand?.Execute(null);
                }
            };
            GestureRecognizers.Add(tap);
        }

        public ProgramModel Program { get => (ProgramModel)GetValue(ProgramProperty); set => SetValue(ProgramProperty, value); }
        public MyDayOfWeek Day { get => (MyDayOfWeek)GetValue(DayProperty); set => SetValue(DayProperty, value); }
        public double Min { get => (double)GetValue(MinProperty); set => SetValue(MinProperty, value); }
        public double Max { get => (double)GetValue(MaxProperty); set => SetValue(MaxProperty, value); }
        public ICommand TappedOnEnabledCommand { get => (ICommand)GetValue(TappedOnEnabledCommandProperty); set => SetValue(TappedOnEnabledCommandProperty, value); }

        void OnProgramChanged(ProgramModel oldProgram, ProgramModel newProgram)
        {
            if (oldProgram != null)
            {
                // Without this the replaced program would keep refreshing this view.
                oldProgram.PropertyChanged -= OnProgramPropertyChanged;
            }
            if (newProgram != null)
            {
                newProgram.PropertyChanged += OnProgramPropertyChanged;
            }
            Refresh();
        }

        // A zone raises its changes from the polling too, off the main thread.
        void OnProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property name triggers a full rebuild.
            Device.BeginInvokeOnMainThread(Refresh);
        }

        void Refresh()
        {
            _entriesStack.Children.Clear();
            // Only the first DayData for Day is used; any later one with the same day is ignored.
            var dayData = Program?.DayDatas?.FirstOrDefault(d => d.Day == Day);
            if (dayData?.TimeTemperatureEntryes == null)
            {
                return;
            }
            // OrderBy sorts a copy, so the program's own entry order is not changed.
            foreach (var entry in dayData.TimeTemperatureEntryes.OrderBy(e => e.Time))
            {
                // Clamping applies only when Max is above Min; with both at their default 0 the
                // raw temperature is shown. With Min 5 and Max 30, an entry of 35 shows as 30.0.
                var temperature = Max > Min ? Math.Min(Max, Math.Max(Min, entry.Temperature)) : entry.Temperature;
                _entriesStack.Children.Add(new Label { Style = SharedVisualConstants.LabelBaseStyle, Text = entry.Time.ToString(@"hh\:mm") + " " + temperature.ToString("F1") });
            }
        }
    }
}
