/*
 * Binding converter that maps a connected-device type to a caller-supplied label: TempSensorText
 * for a sensor and ThermostatText for a thermostat, with an empty string for anything else.
 */
using SharedProjectQuamemex.Data;
using System;
using System.Globalization;
using Xamarin.Forms;
using Pt41Lib.AppSpecificClases;

namespace Pt41Lib.ValueConverters
{
    public class DeviceTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Both texts are plain settable properties, so a text left unset makes the converter
        /// return null for that device type.
        /// </summary>
        public string TempSensorText { get; set; }
        public string ThermostatText { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is ConnectedDeviceType)
            {
                var val = (ConnectedDeviceType)value;
                switch (val)
                {
                    case ConnectedDeviceType.Sensor:
                        return this.TempSensorText;
                    case ConnectedDeviceType.Thermostat:
                        return this.ThermostatText;
                }
            }
            // Reached for null, for non-enum values and for enum members other than the two
            // handled cases, so the bound view shows an empty label.
            return string.Empty;
        }

        /// <summary>
        /// One-way only, so binding back to the source yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

}
