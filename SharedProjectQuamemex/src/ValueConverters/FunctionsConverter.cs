/*
 * Wraps a delegate as a one-way binding converter: the bound value is cast to TIn and handed to
 * ConvertValueFunc, and converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SharedProjectQuamemex.ValueConverters
{
    public class FunctionsConverter<TIn, TOut> : IValueConverter
    {
        public Func<TIn, TOut> ConvertValueFunc { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of another type makes the cast throw.
            return ConvertValueFunc((TIn)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
