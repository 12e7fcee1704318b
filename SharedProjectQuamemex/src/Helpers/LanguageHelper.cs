using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.LocalizationManager;

namespace SharedProjectQuamemex.Helpers
{
    public static class LanguageHelper
    {
        static SharedConfig _followedConfig;

        /// <summary>
        /// Gives Pt41Strings the language of SharedConfig.LanguageIndex and follows later changes
        /// of it. It is hooked before the app's own LanguageIndex handler, so that handler already
        /// reads the new texts.
        /// </summary>
        public static void LoadLanguageFromIndex()
        {
            var config = SharedConfig.Instance;
            Pt41Strings.LanguageIndex = config.LanguageIndex;
            if (_followedConfig != config)
            {
                _followedConfig = config;
                config.AddPropertyChanged(nameof(SharedConfig.LanguageIndex), (sender, args) => Pt41Strings.LanguageIndex = config.LanguageIndex);
            }
        }
    }
}
