/*
 * Maps a bound value to one of two results by whether TrueObjects contains it, and maps a result
 * back to one of two chosen source values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace SharedProjectQuamemex.ValueConverters
{
    public class ObjectToBoolConverter<TObj, TRes> : IValueConverter
    {
        public List<TObj> TrueObjects { get; set; }
        public TRes ReturnTrue { get; set; }
        public TRes ReturnFalse { get; set; }
        public TObj ConvertBackReturnTrue { get; set; }
        public TObj ConvertBackReturnFalse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value not of type TObj, or a null TrueObjects list, yields ReturnFalse; with
            // TrueObjects {A, B}, value A gives ReturnTrue and C gives ReturnFalse.
            return value is TObj obj && TrueObjects != null && TrueObjects.Contains(obj) ? ReturnTrue : ReturnFalse;
        }

        // SingleSwitchInOval.IsToggled writes the device type back through this converter.
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value equal to ReturnTrue maps to ConvertBackReturnTrue and every other value to
            // ConvertBackReturnFalse.
            return Equals(value, ReturnTrue) ? ConvertBackReturnTrue : ConvertBackReturnFalse;
        }
    }
}
