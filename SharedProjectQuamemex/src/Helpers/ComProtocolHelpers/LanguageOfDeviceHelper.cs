namespace SharedProjectQuamemex.Helpers.ComProtocolHelpers
{
    /// <summary>
    /// Holds the language the connected device uses.
    /// </summary>
    public class LanguageOfDeviceHelper
    {
        public LanguageOfDeviceHelper(DeviceLanguage language)
        {
            Language = language;
        }

        public DeviceLanguage Language { get; }
    }
}
