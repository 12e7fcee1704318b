/*
 * The control never writes IsOn itself. A tap on the image or the switch only runs
 * StateChangedCommand with StateChangedCommandParam, and the switch is put back to IsOn at once.
 * It shows the new state only after the bound IsOn changes and Refresh applies it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // OnImage or OffImage beside a Switch showing IsOn. A tap on either runs StateChangedCommand
    // with StateChangedCommandParam and leaves IsOn to the binding.
    public class ImageSwitch : Grid
    {
        /// <summary>
        /// Unlike the other switches this IsOn is one-way by default, matching that the control
        /// never sets it.
        /// </summary>
        public static readonly BindableProperty IsOnProperty = BindableProperty.Create(nameof(IsOn), typeof(bool), typeof(ImageSwitch), false,
            propertyChanged: (b, o, n) => ((ImageSwitch)b).Refresh());
        public static readonly BindableProperty OnImageProperty = BindableProperty.Create(nameof(OnImage), typeof(ImageSource), typeof(ImageSwitch),
            propertyChanged: (b, o, n) => ((ImageSwitch)b).Refresh());
        public static readonly BindableProperty OffImageProperty = BindableProperty.Create(nameof(OffImage), typeof(ImageSource), typeof(ImageSwitch),
            propertyChanged: (b, o, n) => ((ImageSwitch)b).Refresh());

        readonly Image _image = new Image { WidthRequest = 35 };
        readonly Switch _switch = new Switch { VerticalOptions = LayoutOptions.Center };

        public ImageSwitch()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var imageTap = new TapGestureRecognizer();
            // An image tap runs the command every time, with no state check.
            imageTap.Tapped += (s, e) => StateChangedCommand?.Execute(StateChangedCommandParam);
            _image.GestureRecognizers.Add(imageTap);
            _switch.Toggled += (s, e) =>
            {
                // The check skips the Toggled event raised when Refresh writes IsToggled, since
                // that value already equals IsOn.
                if (e.Value != IsOn)
                {
                    StateChangedCommand?.Execute(StateChangedCommandParam);
                    // If the command changed IsOn at once, Refresh has already moved the switch
                    // and this write keeps it; otherwise the switch flips back.
                    _switch.IsToggled = IsOn;
                }
            };
            Children.Add(_image, 0, 0);
            Children.Add(_switch, 1, 0);
        }

        public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
        public ImageSource OnImage { get => (ImageSource)GetValue(OnImageProperty); set => SetValue(OnImageProperty, value); }
        public ImageSource OffImage { get => (ImageSource)GetValue(OffImageProperty); set => SetValue(OffImageProperty, value); }
        /// <summary>
        /// These two are plain properties, not bindable ones, so they are assigned rather than
        /// bound.
        /// </summary>
        public ICommand StateChangedCommand { get; set; }
        public object StateChangedCommandParam { get; set; }

        /// <summary>
        /// No Refresh runs in the constructor, so the image stays empty until IsOn, OnImage or
        /// OffImage changes.
        /// </summary>
        void Refresh()
        {
            _image.Source = IsOn ? OnImage : OffImage;
            _switch.IsToggled = IsOn;
        }
    }
}
