/*
 * Reports display metrics to shared code through the dependency service: the density scale factor
 * and the screen height in physical pixels.
 */
using SharedProjectQuamemex.CustomTypes;
using Android.Content.Res;
[assembly: Xamarin.Forms.Dependency(typeof(Pt41Android.DiuToPixelRatio))]

namespace Pt41Android
{
    public class DiuToPixelRatio : IDiuToPixelRatio
    {
        public double GetDiuToPixelRatio()
        {
            // A density of 2.0 means one device-independent unit spans two physical pixels.
            return Resources.System.DisplayMetrics.Density;
        }

        public double GetDiuTotalDeviceHeight()
        {
            return Resources.System.DisplayMetrics.HeightPixels;
        }
    }
}
