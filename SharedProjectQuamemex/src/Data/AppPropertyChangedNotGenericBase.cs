namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// The app's property-change handlers that do not depend on the program type; Init runs from
    /// AppPropertyChangedHandlesBase.InitBase.
    /// </summary>
    public abstract class AppPropertyChangedNotGenericBase
    {
        public abstract void Init();
    }
}
