/*
 * Platform hook reporting the Diu-to-pixel ratio and device height in Diu.
 */
namespace SharedProjectQuamemex.CustomTypes
{
    public interface IDiuToPixelRatio
    {
        double GetDiuToPixelRatio();

        double GetDiuTotalDeviceHeight();
    }
}
