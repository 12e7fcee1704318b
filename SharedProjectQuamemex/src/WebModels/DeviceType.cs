/*
 * Device kinds a stored device can have; Unknow is value 0 and so the default.
 */
namespace WebModels
{
    public enum DeviceType
    {
        Unknow,
        HDW41,
        HDW41EW255,
        Pt41
    }
}
