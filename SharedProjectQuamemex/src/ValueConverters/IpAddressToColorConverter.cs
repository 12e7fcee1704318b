/*
 * Colours an IP address entry from its text in Convert; the reverse direction is not supported.
 */
using System;
using System.Globalization;
using System.Net;
using Xamarin.Forms;

namespace SharedProjectQuamemex.ValueConverters
{
    // A valid IPv4 address keeps the default colour; anything else is shown in red.
    public class IpAddressToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // TryParse alone accepts shorthand like "10.1" and IPv6 text, so exactly four
            // dot-separated parts are also required: "10.1" splits into two and shows red, and
            // null or non-string values are red too.
            var isValid = text != null && text.Split('.').Length == 4 && IPAddress.TryParse(text, out _);
            return isValid ? Color.Default : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
