using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers
{
    public class PickFileHelper
    {
        /// <summary>
        /// The picked file's path and bytes; null when nothing was picked or the platform has no
        /// file dialog service.
        /// </summary>
        public async Task<Tuple<string, byte[]>> GetFileContent()
        {
            var dialogs = DependencyService.Get<IFileDialogService>();
            var path = dialogs == null ? null : await dialogs.PickFileToOpen();
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return Tuple.Create(path, await File.ReadAllBytesAsync(path));
        }
    }
}
