/*
 * Picks one of two configured objects of type T from a bound bool, and gives true back only for a
 * value equal to TrueObject.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SharedProjectQuamemex.ValueConverters
{
    public class BoolToObjectConverter<T> : IValueConverter
    {
        public T TrueObject { get; set; }
        public T FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, null included, counts as false and yields FalseObject.
            return value is bool b && b ? TrueObject : FalseObject;
        }

        // HugeSwitch.IsOn is bound TwoWay through this converter, so the way back is needed.
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueObject);
        }
    }
}
