/*
 * Derives a requested height as the parent height times ParentRatio, never below MinHeight;
 * one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SharedProjectQuamemex.ValueConverters
{
    public class RootHeightToReguestedHeightConverter : IValueConverter
    {
        public double MinHeight { get; set; }
        public double ParentRatio { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parentHeight = value is double height ? height : 0;
            // A non-double value counts as 0 and so yields MinHeight; with ratio 0.3 and MinHeight
            // 200, parent 800 gives 240 and parent 500 gives 200.
            return Math.Max(MinHeight, parentHeight * ParentRatio);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
