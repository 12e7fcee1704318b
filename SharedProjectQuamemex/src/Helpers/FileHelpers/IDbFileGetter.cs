/*
 * Platform hook giving paths inside the app's local storage folder.
 */
namespace SharedProjectQuamemex.Helpers.FileHelpers
{
    public interface IDbFileGetter
    {
        string GetLocalFilePath(string filename);

        string GetAppLocalFolderPath();
    }
}
