/*
 * Languages a device can report; Default is the only value.
 */
namespace SharedProjectQuamemex.Helpers.ComProtocolHelpers
{
    public enum DeviceLanguage
    {
        Default
    }
}
