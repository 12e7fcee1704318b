/*
 * Settings shared by all configurations, with change notification and one static Instance.
 */
using SharedProjectQuamemex.Helpers;
using SQLite;

namespace SharedProjectQuamemex.CustomTypes
{
    /// <summary>
    /// Settings shared by all configurations; stored in reserved.db.
    /// </summary>
    public class SharedConfig : ConfigBase
    {
        /// <summary>
        /// Ignore keeps SQLite from mapping the static Instance to a column.
        /// </summary>
        [Ignore]
        public static SharedConfig Instance { get; set; }

        private bool _isMoreConfigsEnabled;
        public bool IsMoreConfigsEnabled { get => _isMoreConfigsEnabled; set => Set(ref _isMoreConfigsEnabled, value); }

        private int _languageIndex;
        public int LanguageIndex { get => _languageIndex; set => Set(ref _languageIndex, value); }

        /// <summary>
        /// Counted from the .db files on every read and stored nowhere, so AddConfig raises
        /// PropertyChanged for it by hand.
        /// </summary>
        public int ConfigsCount => ConfigurationsManager.GetAvaiableConfigs().Count;
    }
}
