/*
 * Keeps a Forms Slider in step with the bindable Value, MinValue and MaxValue. Property changes go
 * into the slider through ShowRange and ShowValue, and the user's drags come back through
 * OnSliderValueChanged. The _isShowing flag marks the control's own writes to the slider, so the
 * ValueChanged echo they raise is ignored instead of being snapped and written to Value again.
 * Value binds two-way by default, so a snapped value reaches the bound source.
 */
using System;
using System.Windows.Input;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // The shown temperature above a row of minus button, slider and plus button, the set Value
    // under the slider. The slider snaps to 0.5 degrees, the step of the plus and minus commands.
    // A plus or minus press ends the touch too, so TouchEndedCommand runs after it, as after a drag.
    public class CircularTempSlider : Grid
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(CircularTempSlider), 0d,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CircularTempSlider)b).ShowValue());
        /// <summary>
        /// A change to either bound calls ShowRange, which also shows Value again once the range
        /// has moved.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(double), typeof(CircularTempSlider), 0d,
            propertyChanged: (b, o, n) => ((CircularTempSlider)b).ShowRange());
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(CircularTempSlider), 0d,
            propertyChanged: (b, o, n) => ((CircularTempSlider)b).ShowRange());
        /// <summary>
        /// ActualTemp is shown as given; no formatting is applied to it.
        /// </summary>
        public static readonly BindableProperty ActualTempProperty = BindableProperty.Create(nameof(ActualTemp), typeof(string), typeof(CircularTempSlider));
        public static readonly BindableProperty MinusPressedCommandProperty = BindableProperty.Create(nameof(MinusPressedCommand), typeof(ICommand), typeof(CircularTempSlider));
        public static readonly BindableProperty PlusPressedCommandProperty = BindableProperty.Create(nameof(PlusPressedCommand), typeof(ICommand), typeof(CircularTempSlider));
        public static readonly BindableProperty TouchEndedCommandProperty = BindableProperty.Create(nameof(TouchEndedCommand), typeof(ICommand), typeof(CircularTempSlider));

        readonly Slider _slider = new Slider();
        /// <summary>
        /// True only while this control itself writes the slider's range or value.
        /// </summary>
        bool _isShowing;

        public CircularTempSlider()
        {
            // Three columns: minus button, a stretching slider column, plus button.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tempLabel = new Label { Style = SharedVisualConstants.LabelBlueStyle, FontSize = 40, HorizontalTextAlignment = TextAlignment.Center };
            tempLabel.SetBinding(Label.TextProperty, new Binding(nameof(ActualTemp), source: this));
            // The temperature label spans all three columns of row 0.
            Children.Add(tempLabel, 0, 3, 0, 1);

            var minusButton = new Button { Text = "-" };
            minusButton.Clicked += (s, e) => Press(MinusPressedCommand);
            var plusButton = new Button { Text = "+" };
            plusButton.Clicked += (s, e) => Press(PlusPressedCommand);
            _slider.ValueChanged += OnSliderValueChanged;
            // TouchEndedCommand runs with a null parameter when a drag finishes.
            _slider.DragCompleted += (s, e) => TouchEndedCommand?.Execute(null);
            var valueLabel = new Label { Style = SharedVisualConstants.LabelWhiteStyle, HorizontalTextAlignment = TextAlignment.Center };
            // F1 gives one decimal, so 21 shows as "21.0" and 21.5 as "21.5".
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this, stringFormat: "{0:F1}"));
            Children.Add(minusButton, 0, 1);
            Children.Add(_slider, 1, 1);
            Children.Add(valueLabel, 1, 2);
            Children.Add(plusButton, 2, 1);
            // Only the three input views follow this control's IsEnabled; the labels do not bind
            // it.
            foreach (var view in new View[] { minusButton, _slider, plusButton })
            {
                view.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            }
        }

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double MinValue { get => (double)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
        public string ActualTemp { get => (string)GetValue(ActualTempProperty); set => SetValue(ActualTempProperty, value); }
        public ICommand MinusPressedCommand { get => (ICommand)GetValue(MinusPressedCommandProperty); set => SetValue(MinusPressedCommandProperty, value); }
        public ICommand PlusPressedCommand { get => (ICommand)GetValue(PlusPressedCommandProperty); set => SetValue(PlusPressedCommandProperty, value); }
        public ICommand TouchEndedCommand { get => (ICommand)GetValue(TouchEndedCommandProperty); set => SetValue(TouchEndedCommandProperty, value); }

        /// <summary>
        /// Press never changes Value itself; a new value can only come back from the command
        /// through the Value binding. A null command is skipped and TouchEndedCommand still runs.
        /// </summary>
        void Press(ICommand command)
        {
            command?.Execute(null);
            TouchEndedCommand?.Execute(null);
        }

        void ShowRange()
        {
            // A Forms Slider needs Minimum < Maximum at every moment, so the order of the two sets matters.
            var max = MaxValue > MinValue ? MaxValue : MinValue + 1;
            // When MaxValue is not above MinValue, max is MinValue + 1, so bounds of 20 and 20
            // give a slider range of 20 to 21. With Min 10 and Max 30 on a slider at 0 to 1,
            // Maximum is raised first; narrowing from 10..30 to 0..5 lowers Minimum first.
            _isShowing = true;
            if (max > _slider.Minimum)
            {
                _slider.Maximum = max;
                _slider.Minimum = MinValue;
            }
            else
            {
                _slider.Minimum = MinValue;
                _slider.Maximum = max;
            }
            _isShowing = false;
            // Moving the range can make the slider clamp its own value, so Value is written back
            // after the bounds are settled.
            ShowValue();
        }

        void ShowValue()
        {
            _isShowing = true;
            // A Value outside the range is clamped by the slider alone, while Value itself stays
            // as set.
            _slider.Value = Value;
            _isShowing = false;
        }

        void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (_isShowing)
            {
                return;
            }
            // Snaps to half degrees and clamps: 21.26 doubles to 42.52, rounds to 43 and gives
            // 21.5. Math.Round rounds halves to even, so 21.25 gives 42 and 21.0.
            Value = Math.Min(MaxValue, Math.Max(MinValue, Math.Round(e.NewValue * 2) / 2));
            // When the snapped value equals the old Value, no property change fires, so the thumb
            // is moved onto the snapped position here.
            ShowValue();
        }
    }
}
