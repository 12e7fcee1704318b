using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificValueConverters
{
    /// <summary>
    /// Builds the day detail title from the zone name and the day text given as the converter
    /// parameter, e.g. "Zone 3 - Monday".
    /// </summary>
    public class ZoneNameToDayDetailTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(culture, "{0} - {1}", value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
