/*
 * A single shared Logger writes timestamped lines to a file. Each call looks up the folder again,
 * so a getter registered later takes effect on the next call.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers.FileHelpers
{
    /// <summary>
    /// Appends lines to log.txt in the folder IDbFileGetter gives; logs nothing while no getter is registered.
    /// </summary>
    public class Logger
    {
        private static Logger _instance;
        private readonly object _lock = new object();

        private Logger()
        {
        }

        public static Logger GetInstance()
        {
            return _instance ?? (_instance = new Logger());
        }

        public void LogToFile(LogType type, string text)
        {
            var folder = DependencyService.Get<IDbFileGetter>()?.GetAppLocalFolderPath();
            if (folder == null)
            {
                return;
            }
            // Serialises callers on this instance so their appends do not interleave in the file.
            lock (_lock)
            {
                Directory.CreateDirectory(folder);
                // Each line holds the local time to the second, the enum name, a colon, then the
                // text.
                File.AppendAllText(Path.Combine(folder, "log.txt"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {type}: {text}{Environment.NewLine}");
            }
        }
    }
}
