using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificValueConverters
{
    /// <summary>
    /// Puts the bound value on a new line under the text given as the converter parameter, e.g.
    /// parameter "06:00" and value 21.5 give "06:00\n21.5".
    /// </summary>
    public class AddTextToNewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(culture, "{0}\n{1}", parameter, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
