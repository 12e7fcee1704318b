/*
 * Categories written as plain names before each logged line's text.
 */
namespace SharedProjectQuamemex.Helpers.FileHelpers
{
    public enum LogType
    {
        FILE_ONLY,
        NETWORK_EXCEPTIONS_ONLY,
        Info,
        Exception
    }
}
