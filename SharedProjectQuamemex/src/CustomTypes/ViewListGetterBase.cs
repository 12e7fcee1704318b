using System.Collections.Generic;

namespace SharedProjectQuamemex.CustomTypes
{
    /// <summary>
    /// Supplies the views NavigationManager can show.
    /// </summary>
    public abstract class ViewListGetterBase
    {
        public abstract List<ViewItem> GetItems();

        /// <summary>
        /// A new list of the shared library's own navigable views, for the app to add its views
        /// to. The library registers none of its own; its views (SettingsViewBase...) are bases.
        /// </summary>
        protected List<ViewItem> GetSharedViewItems()
        {
            return new List<ViewItem>();
        }
    }
}
