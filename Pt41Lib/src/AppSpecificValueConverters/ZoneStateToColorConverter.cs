using System;
using System.Globalization;
using Pt41Lib.AppSpecificClases;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificValueConverters
{
    /// <summary>
    /// Colours the zone's state strip from ZoneModel.ColorToBeShown: green while the output is on,
    /// red when switched off by the user, grey otherwise.
    /// </summary>
    public class ZoneStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ShowedColor.Green:
                    return Color.Green;
                case ShowedColor.Red:
                    return Color.Red;
                default:
                    return SharedVisualConstants.GreyColorElementsAndUnselected;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
