/*
 * Every bindable property is made through Create, which runs Refresh on each change, so texts,
 * colours and the switch state are always reapplied from the properties. User input comes in only
 * through SetByUser, which writes IsOn and then runs StateChangedCommand. Refresh itself sets the
 * switch's IsToggled, and the Toggled event this raises reaches SetByUser with a value already
 * equal to IsOn, so changes made from code never run the command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // OffText, a Switch and OnText in a row; the text of the current state has ActiveTextColor.
    // Toggling the Switch or tapping a text sets IsOn and then runs StateChangedCommand.
    public class HugeSwitch : Grid
    {
        /// <summary>
        /// Two-way, so a change made by the user flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsOnProperty = Create(nameof(IsOn), typeof(bool), false, BindingMode.TwoWay);
        // Once the page height is known the switch takes 8 % of it (at least 45) instead of its Style's height.
        public static readonly BindableProperty ParentHeightProperty = BindableProperty.Create(nameof(ParentHeight), typeof(double), typeof(HugeSwitch), 0d,
            propertyChanged: (b, o, n) =>
            {
                // A zero or negative height is ignored and the style height stays. 700 gives 56,
                // while 400 gives 32, which is raised to 45.
                if ((double)n > 0)
                {
                    ((HugeSwitch)b).HeightRequest = Math.Max(45, (double)n * 0.08);
                }
            });
        public static readonly BindableProperty OnColorProperty = Create(nameof(OnColor), typeof(Color), Color.Default);
        public static readonly BindableProperty OffColorProperty = Create(nameof(OffColor), typeof(Color), Color.Default);
        public static readonly BindableProperty OnTextProperty = Create(nameof(OnText), typeof(string), null);
        public static readonly BindableProperty OffTextProperty = Create(nameof(OffText), typeof(string), null);
        public static readonly BindableProperty ActiveTextColorProperty = Create(nameof(ActiveTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty InactiveTextColorProperty = Create(nameof(InactiveTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty StateChangedCommandProperty = Create(nameof(StateChangedCommand), typeof(ICommand), null);

        /// <summary>
        /// With a transparent background these buttons show only their text, which Refresh colours
        /// by state.
        /// </summary>
        readonly Button _offButton = new Button { BackgroundColor = Color.Transparent };
        readonly Switch _switch = new Switch();
        readonly Button _onButton = new Button { BackgroundColor = Color.Transparent };

        public HugeSwitch()
        {
            // Three auto-sized columns: off text, switch, on text.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _offButton.Clicked += (s, e) => SetByUser(false);
            // Toggled also fires when Refresh sets IsToggled; the equality check in SetByUser
            // stops that case.
            _switch.Toggled += (s, e) => SetByUser(e.Value);
            _onButton.Clicked += (s, e) => SetByUser(true);
            Children.Add(_offButton, 0, 0);
            Children.Add(_switch, 1, 0);
            Children.Add(_onButton, 2, 0);
            foreach (var view in new View[] { _offButton, _switch, _onButton })
            {
                view.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            }
            // The property callbacks run only on a change, so the default texts and colours are
            // applied here once.
            Refresh();
        }

        public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
        public double ParentHeight { get => (double)GetValue(ParentHeightProperty); set => SetValue(ParentHeightProperty, value); }
        public Color OnColor { get => (Color)GetValue(OnColorProperty); set => SetValue(OnColorProperty, value); }
        public Color OffColor { get => (Color)GetValue(OffColorProperty); set => SetValue(OffColorProperty, value); }
        public string OnText { get => (string)GetValue(OnTextProperty); set => SetValue(OnTextProperty, value); }
        public string OffText { get => (string)GetValue(OffTextProperty); set => SetValue(OffTextProperty, value); }
        public Color ActiveTextColor { get => (Color)GetValue(ActiveTextColorProperty); set => SetValue(ActiveTextColorProperty, value); }
        public Color InactiveTextColor { get => (Color)GetValue(InactiveTextColorProperty); set => SetValue(InactiveTextColorProperty, value); }
        public ICommand StateChangedCommand { get => (ICommand)GetValue(StateChangedCommandProperty); set => SetValue(StateChangedCommandProperty, value); }

        /// <summary>
        /// Unless told otherwise the binding is one-way, and each property made here runs Refresh
        /// on change.
        /// </summary>
        static BindableProperty Create(string name, Type type, object defaultValue, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, type, typeof(HugeSwitch), defaultValue, mode, propertyChanged: (b, o, n) => ((HugeSwitch)b).Refresh());
        }

        void SetByUser(bool isOn)
        {
            // Tapping the text of the state already active runs no command.
            if (IsOn == isOn)
            {
                return;
            }
            // IsOn is set before the command, so Refresh and the two-way binding have already
            // applied the new state when StateChangedCommand runs.
            IsOn = isOn;
            StateChangedCommand?.Execute(null);
        }

        void Refresh()
        {
            _offButton.Text = OffText;
            _onButton.Text = OnText;
            // With IsOn false the off text takes ActiveTextColor and the on text
            // InactiveTextColor; true swaps them.
            _offButton.TextColor = IsOn ? InactiveTextColor : ActiveTextColor;
            _onButton.TextColor = IsOn ? ActiveTextColor : InactiveTextColor;
            _switch.OnColor = OnColor;
            // The thumb takes OnColor when on and OffColor when off.
            _switch.ThumbColor = IsOn ? OnColor : OffColor;
            _switch.IsToggled = IsOn;
        }
    }
}
