/*
 * Supplies shared layout values and image sources, plus lists of device types and zone states that
 * bound properties such as ShouldHaveBlueBackground check for membership.
 */
using Pt41Lib.AppSpecificClases;
using SharedProjectQuamemex.SharedConstants;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificConstants
{
    public static class VisualConstants
    {
        /// <summary>
        /// Scales 0–255 channels to Xamarin's 0–1 range; 255, 128, 0 gives 1, about 0.502, 0.
        /// </summary>
        private static Color GetColorFromBytes(int r, int g, int b)
        {
            return new Color((double)r / 255, (double)g / 255, (double)b / 255);
        }

        /// <summary>
        /// Thickness takes left, top, right, bottom; the list-view variant adds 20 on the right.
        /// </summary>
        public static Thickness PagesPaddingLeft = new Thickness(10, 0, 0, 0);
        public static Thickness PagesPaddingRight = new Thickness(0, 0, 10, 0);
        public static Thickness PagesPaddingLeftRight = new Thickness(10, 0, 10, 0);
        public static Thickness PagesPaddingLeftRightInsideListView = new Thickness(10, 0, 20, 0);

        public static readonly double MaxTextSizeForActualTemp = 50.0;

        /// <summary>
        /// Each read builds a new list, so a caller that changes the result does not affect later
        /// reads.
        /// </summary>
        public static List<ConnectedDeviceType> DevicesWithBlueBackground => new List<ConnectedDeviceType> { ConnectedDeviceType.Boiler, ConnectedDeviceType.Pump };

        public static List<ConnectedDeviceType> ThermSwitchInOvalTrueValues => new List<ConnectedDeviceType> { ConnectedDeviceType.Thermostat };

        public static List<ConnectedDeviceType> SensorSwitchInOvalTrueValues => new List<ConnectedDeviceType> { ConnectedDeviceType.Sensor };

        public static List<ConnectedDeviceType> OnSwitchEnabledTrueValues => new List<ConnectedDeviceType> { ConnectedDeviceType.Sensor };

        public static List<ZoneState> OutputIconVisibleTrueValues => new List<ZoneState> { ZoneState.OtuputOn };

        /// <summary>
        /// Loaded once on first use of the class, through SharedVisualConstants with a name and a
        /// png extension.
        /// </summary>
        public static ImageSource AttenuationOffImageSource = SharedVisualConstants.GetImageSource("attenuationOff", "png");
        public static ImageSource AttenuationOnImageSource = SharedVisualConstants.GetImageSource("attenuationOn", "png");
        public static ImageSource BoilerImageSource = SharedVisualConstants.GetImageSource("boiler", "png");
        public static ImageSource ManuImageSource = SharedVisualConstants.GetImageSource("manu", "png");
        public static ImageSource OnImageSource = SharedVisualConstants.GetImageSource("on", "png");
        public static ImageSource PumpImageSource = SharedVisualConstants.GetImageSource("pump", "png");
        public static ImageSource SensorImageSource = SharedVisualConstants.GetImageSource("sensor", "png");
        public static ImageSource ThermostatImageSource = SharedVisualConstants.GetImageSource("thermostat", "png");
    }
}
