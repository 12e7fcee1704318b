using System.Threading.Tasks;

namespace SharedProjectQuamemex.Helpers
{
    /// <summary>
    /// The platform's file dialogs, registered by the host with DependencyService. Each returns
    /// the chosen path, or null when the user cancels.
    /// </summary>
    public interface IFileDialogService
    {
        Task<string> PickFileToOpen();

        Task<string> PickFileToSave(string suggestedFileName);
    }
}
