using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.QuamemexModels;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers
{
    /// <summary>
    /// Each configuration is a "&lt;name&gt;.db" file in the app folder; reserved.db (shared settings) is not one.
    /// </summary>
    public static class ConfigurationsManager
    {
        private const string Extension = ".db";
        private const string ReservedName = "reserved";

        public static ConfigurationModel SelectedConfig { get; set; }

        public static List<ConfigurationModel> GetAvaiableConfigs()
        {
            return Directory.GetFiles(GetFolder(), "*" + Extension)
                .Where(f => Path.GetFileNameWithoutExtension(f) != ReservedName)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select(f => new ConfigurationModel { FilePath = f })
                .ToList();
        }

        /// <summary>
        /// Creates the empty database file (SQLite fills it on first open); an existing file is kept.
        /// </summary>
        public static void AddConfig(string name)
        {
            var path = Path.Combine(GetFolder(), name + Extension);
            if (!File.Exists(path))
            {
                File.Create(path).Dispose();
            }
            SharedConfig.Instance?.RaisePropertyChanged(nameof(SharedConfig.ConfigsCount));
        }

        private static string GetFolder()
        {
            var folder = DependencyService.Get<IDbFileGetter>().GetAppLocalFolderPath();
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
