using Xamarin.Forms;

namespace SharedProjectQuamemex.VisualElementsNoSkiaEfModels
{
    /// <summary>
    /// An item of the bottom navigation bar (AppBase.BottomViews); PT41 has none.
    /// </summary>
    public class NavigationViewSelectable : Button
    {
    }
}
