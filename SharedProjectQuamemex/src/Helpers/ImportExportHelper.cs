using System;
using System.IO;
using System.Threading.Tasks;
using SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.LocalizationManager;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers
{
    public class ImportExportHelper
    {
        /// <summary>
        /// Copies the configuration's database file to a place the user picks, named after the
        /// configuration. A platform without a file dialog service gets an error message.
        /// </summary>
        public async Task ExportToFileOrEmail(string filePath, string name)
        {
            var dialogs = DependencyService.Get<IFileDialogService>();
            if (dialogs == null)
            {
                DialogsManager.ShowError(Pt41Strings.Error);
                return;
            }
            var target = await dialogs.PickFileToSave(name + Path.GetExtension(filePath));
            if (string.IsNullOrEmpty(target))
            {
                return;
            }
            try
            {
                File.Copy(filePath, target, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                DialogsManager.ShowError(Pt41Strings.Error);
                Logger.GetInstance().LogToFile(LogType.Exception, ex.ToString());
            }
        }
    }
}
