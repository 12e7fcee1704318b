/*
 * Keeps a list of allowed values in _positions and lets a Forms Slider move over their indexes,
 * from 0 to the last index. BuildPositions rebuilds the list whenever Step, MinValue or MaxValue
 * is set. ShowValue puts the thumb on the position nearest to Value, and OnSliderValueChanged
 * turns a thumb index back into that position's value. The static IsStepValidFunc and AddStepFunc
 * are shared by all sliders of the same T; if they are null or reject Step, the list holds only
 * MinValue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // A Forms Slider that moves over the indexes of the positions MinValue, MinValue + Step, ...
    // up to MaxValue (built with AddStepFunc while IsStepValidFunc accepts Step), so every value
    // it writes is a step.
    public class StepSlider<T> : ContentView
    {
        /// <summary>
        /// Value defaults to default(T) and binds two-way.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(T), typeof(StepSlider<T>), default(T),
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((StepSlider<T>)b).ShowValue());

        readonly Slider _slider = new Slider();
        readonly List<T> _positions = new List<T>();
        T _step;
        T _minValue;
        T _maxValue;
        bool _isShowing;

        public StepSlider()
        {
            _slider.ValueChanged += OnSliderValueChanged;
            _slider.DragCompleted += (s, e) => TouchEndedCommand?.Execute(null);
            Content = _slider;
            BuildPositions();
        }

        /// <summary>
        /// Static members of a generic class exist once per closed type, so
        /// StepSlider&lt;double&gt; and StepSlider&lt;int&gt; each have their own pair.
        /// </summary>
        public static Func<T, bool> IsStepValidFunc { get; set; }
        public static Func<T, T, T> AddStepFunc { get; set; }

        public T Value { get => (T)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        /// <summary>
        /// Each setter rebuilds the list, so setting Step, MinValue and MaxValue one after another
        /// rebuilds it three times.
        /// </summary>
        public T Step { get => _step; set { _step = value; BuildPositions(); } }
        public T MinValue { get => _minValue; set { _minValue = value; BuildPositions(); } }
        public T MaxValue { get => _maxValue; set { _maxValue = value; BuildPositions(); } }
        public ICommand TouchEndedCommand { get; set; }

        void BuildPositions()
        {
            _positions.Clear();
            // MinValue is always the first position, even when it is above MaxValue.
            _positions.Add(_minValue);
            if (IsStepValidFunc?.Invoke(_step) == true && AddStepFunc != null)
            {
                // Positions are added while they are at most MaxValue: Min 5, Max 7 and Step 0.5
                // give 5, 5.5, 6, 6.5 and 7, so the slider's Maximum becomes 4.
                for (var next = Round(AddStepFunc(_minValue, _step)); Comparer<T>.Default.Compare(next, _maxValue) <= 0; next = Round(AddStepFunc(next, _step)))
                {
                    _positions.Add(next);
                }
            }
            _isShowing = true;
            // The slider's Minimum stays at its default 0, and Math.Max keeps Maximum above it
            // when only one position exists.
            _slider.Maximum = Math.Max(1, _positions.Count - 1);
            _isShowing = false;
            ShowValue();
        }

        // Adding a double step such as 0.1 piles up noise (-5 + 53 * 0.1 gives 0.299999999999999).
        static T Round(T value)
        {
            // Rounding a double to 9 decimals brings 0.299999999999999 back to 0.3; any other T is
            // returned unchanged.
            return value is double d ? (T)(object)Math.Round(d, 9) : value;
        }

        void ShowValue()
        {
            // Picks the position nearest to Value. The strict comparison keeps the lower index on
            // a tie, so 5.25 between 5 and 5.5 lands on 5.
            var index = 0;
            // T has to convert to double here and for every position.
            var value = Convert.ToDouble(Value);
            for (var i = 1; i < _positions.Count; i++)
            {
                if (Math.Abs(Convert.ToDouble(_positions[i]) - value) < Math.Abs(Convert.ToDouble(_positions[index]) - value))
                {
                    index = i;
                }
            }
            _isShowing = true;
            _slider.Value = index;
            _isShowing = false;
        }

        void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (_isShowing)
            {
                return;
            }
            // Rounds the thumb to an index, so 2.6 gives positions[3]; Math.Min keeps the index
            // within the list.
            Value = _positions[Math.Min((int)Math.Round(e.NewValue), _positions.Count - 1)];
            // When the chosen position equals the old Value, no property change fires, so the
            // thumb is snapped onto its index here.
            ShowValue();
        }
    }
}
