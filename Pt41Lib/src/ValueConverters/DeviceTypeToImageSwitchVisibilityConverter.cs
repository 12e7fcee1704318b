/*
 * Binding converter that turns a connected-device type into a boolean for use as a visibility
 * flag, true only for a sensor. Null or a value of any other type gives false, and converting back
 * returns null.
 */
using SharedProjectQuamemex.Data;
using System;
using System.Globalization;
using Xamarin.Forms;
using Pt41Lib.AppSpecificClases;

namespace Pt41Lib.ValueConverters
{
    public class DeviceTypeToImageSwitchVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null && value is ConnectedDeviceType)
            {
                var val = (ConnectedDeviceType)value;
                // Thermostat and every other enum member fall through to false.
                if(val == ConnectedDeviceType.Sensor)
                {
                    return true;
                } 
                else
                {
                    return false;
                }
            } 
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
