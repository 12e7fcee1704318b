/*
 * A one-way Xamarin.Forms converter that turns a bound ConnectedDeviceType into one of four icon
 * sources kept in VisualConstants.
 */
using System;
using System.Globalization;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.AppSpecificConstants;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificValueConverters
{
    /// <summary>
    /// Gives the icon of the device connected to a zone; anything else gives no image.
    /// </summary>
    public class DeviceTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value arrives boxed as object, so each case matches only a ConnectedDeviceType
            // equal to that constant; null, a plain int or another enum falls to default, and the
            // Image shows nothing.
            switch (value)
            {
                case ConnectedDeviceType.Thermostat:
                    return VisualConstants.ThermostatImageSource;
                case ConnectedDeviceType.Sensor:
                    return VisualConstants.SensorImageSource;
                case ConnectedDeviceType.Pump:
                    return VisualConstants.PumpImageSource;
                case ConnectedDeviceType.Boiler:
                    return VisualConstants.BoilerImageSource;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returning null means a two-way binding cannot write an icon back to the device type.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
