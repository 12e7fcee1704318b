namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// App-specific data object of the newer protocol; the type of AppSpecificDataBase.AppDataObject.
    /// </summary>
    public class AppDataObjectBase
    {
    }
}
