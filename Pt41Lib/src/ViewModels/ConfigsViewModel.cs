using System.Linq;
using Pt41Lib.Views;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    /// <summary>
    /// Backs the configuration picker; adding a configuration redraws the view's list.
    /// </summary>
    public class ConfigsViewModel : ViewModelBase
    {
        public ConfigsView View { get; set; }

        Command _addConfigurationCommand;
        public Command AddConfigurationCommand
        {
            get
            {
                return _addConfigurationCommand ?? (_addConfigurationCommand = new Command(async () =>
                {
                    var name = await DialogsManager.PromptAsync(Pt41Strings.Add, "", "", DialogsManager.DialogType.EntryTypeText);
                    // A null name means the prompt was cancelled. The same names are refused as
                    // when renaming: empty, already used, or the shared "reserved" file.
                    if (name == null)
                    {
                        return;
                    }
                    if (string.IsNullOrEmpty(name) || ConfigurationsManager.GetAvaiableConfigs().Any(x => string.Equals(x.Name, name)) || string.Equals(name, "reserved"))
                    {
                        DialogsManager.ShowError(Pt41Strings.WrongConfigName);
                        return;
                    }
                    ConfigurationsManager.AddConfig(name);
                    View.RedrawLayout();
                }, () => true));
            }
        }
    }
}
