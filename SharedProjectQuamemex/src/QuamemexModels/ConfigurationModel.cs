/*
 * Describes one stored configuration by its file path and derives the shown name from that path.
 * Setting FilePath raises change notifications for both FilePath and Name, since Name has no field
 * of its own. For "/data/Home.db", Name is "Home".
 */
using System.ComponentModel;
using System.IO;

namespace SharedProjectQuamemex.QuamemexModels
{
    /// <summary>
    /// One configuration = one "&lt;Name&gt;.db" file; the name follows the file.
    /// </summary>
    public class ConfigurationModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _filePath;
        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilePath)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public string Name => Path.GetFileNameWithoutExtension(FilePath);
    }
}
