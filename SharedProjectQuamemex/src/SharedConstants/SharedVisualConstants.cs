/*
 * Static colours, paddings, image sources and Xamarin.Forms styles that the views reference. Every
 * member is static readonly and built once when the class initialises, so all views using a field
 * share one instance. Each style made through NewStyle sets a single property, and the three
 * coloured label styles inherit their font size from LabelBaseStyle. GetStepSliderTempStyle is the
 * one member that builds a new Style on every call.
 */
using SharedProjectQuamemex.SkiasVisuals;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SharedConstants
{
    /// <summary>
    /// Colours, paddings, images and styles shared by the views. The colours come first because
    /// the styles below read them while the class initialises.
    /// </summary>
    public static class SharedVisualConstants
    {
        public static readonly Color BlueColor = Color.FromRgb(0, 120, 215);
        public static readonly Color SelectedBlueBgColor = Color.FromRgb(0, 70, 130);
        public static readonly Color GreyColorElementsAndUnselected = Color.FromRgb(128, 128, 128);
        public static readonly Color WhiteColor = Color.White;
        public static readonly Color PageBackground = Color.FromRgb(45, 45, 48);
        public static readonly Color PageBackgroundColor = Color.FromRgb(30, 30, 30);
        /// <summary>
        /// Alpha 0.01 leaves this colour nearly, but not fully, transparent.
        /// </summary>
        public static readonly Color MostTransparentColor = Color.FromRgba(0, 0, 0, 0.01);

        public static readonly double appLogoHeightWidth = 120;
        public static readonly Thickness appLogoPadding = new Thickness(0, 30, 0, 20);
        public static readonly Thickness PaddingInScroll = new Thickness(10, 10, 10, 30);
        public static readonly Thickness PagesPaddingDown = new Thickness(0, 0, 0, 20);

        public static ImageSource GetImageSource(string name, string extension)
        {
            // The file name is name plus extension, so ("edit", "png") gives "edit.png"; each
            // platform resolves that name itself.
            return new FileImageSource { File = name + "." + extension };
        }

        public static readonly ImageSource EditImageSource = GetImageSource("edit", "png");
        public static readonly ImageSource InfoImageSource = GetImageSource("info", "png");
        public static readonly ImageSource NetworkImageSource = GetImageSource("network", "png");
        public static readonly ImageSource SetConstsImageSource = GetImageSource("setConsts", "png");
        public static readonly ImageSource ThermSelectImageSource = GetImageSource("thermSelect", "png");

        /// <summary>
        /// Pages use PageBackgroundColor (30, 30, 30), not the lighter PageBackground above.
        /// </summary>
        public static readonly Style PageStyle = NewStyle(typeof(Page), VisualElement.BackgroundColorProperty, PageBackgroundColor);
        public static readonly Style LabelBaseStyle = NewStyle(typeof(Label), Label.FontSizeProperty, 16.0);
        /// <summary>
        /// Static initialisers run in text order, so LabelBaseStyle must stay declared above these
        /// three; moved below, BasedOn would receive null and the 16.0 font size would be lost.
        /// </summary>
        public static readonly Style LabelWhiteStyle = NewStyle(typeof(Label), Label.TextColorProperty, WhiteColor, LabelBaseStyle);
        public static readonly Style LabelGrayStyle = NewStyle(typeof(Label), Label.TextColorProperty, GreyColorElementsAndUnselected, LabelBaseStyle);
        public static readonly Style LabelBlueStyle = NewStyle(typeof(Label), Label.TextColorProperty, BlueColor, LabelBaseStyle);
        /// <summary>
        /// Built directly because NewStyle takes only one setter and this style needs two.
        /// </summary>
        public static readonly Style BlueButtonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = BlueColor },
                new Setter { Property = Button.TextColorProperty, Value = WhiteColor }
            }
        };
        public static readonly Style CircularSliderStyle = NewStyle(typeof(CircularTempSlider), VisualElement.HeightRequestProperty, 260.0);
        /// <summary>
        /// HugeSwitch replaces this height with its own HeightRequest once ParentHeight becomes
        /// positive.
        /// </summary>
        public static readonly Style HugeSwitchStyle = NewStyle(typeof(HugeSwitch), VisualElement.HeightRequestProperty, 70.0);
        public static readonly Style SingleSwitchInOvalStyle = NewStyle(typeof(SingleSwitchInOval), VisualElement.HeightRequestProperty, 50.0);
        public static readonly Style RadialItemsSelectorStyle = NewStyle(typeof(RadialItemsSelector), View.MarginProperty, new Thickness(10));
        public static readonly Style NotSelectableXYGraphStyle = NewStyle(typeof(XYTimeGraph), View.MarginProperty, new Thickness(10, 0));

        /// <summary>
        /// A style's target type has to match the view it styles, and each StepSlider&lt;T&gt; with
        /// a different T is its own type, so a style is made per call for the requested T.
        /// </summary>
        public static Style GetStepSliderTempStyle<T>()
        {
            return NewStyle(typeof(StepSlider<T>), View.MarginProperty, new Thickness(10, 0));
        }

        /// <summary>
        /// With basedOn left null the style has no parent, and it holds exactly one setter.
        /// </summary>
        private static Style NewStyle(System.Type targetType, BindableProperty property, object value, Style basedOn = null)
        {
            return new Style(targetType) { BasedOn = basedOn, Setters = { new Setter { Property = property, Value = value } } };
        }
    }
}
