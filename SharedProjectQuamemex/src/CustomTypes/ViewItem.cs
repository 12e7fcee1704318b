using System;
using Xamarin.Forms;

namespace SharedProjectQuamemex.CustomTypes
{
    /// <summary>
    /// A navigable view: its type, whether it exists yet, and a getter that creates it once and
    /// then returns the same instance.
    /// </summary>
    public class ViewItem
    {
        public ViewItem(Type viewType, Func<bool> isCreated, Func<View> getView)
        {
            ViewType = viewType;
            IsCreated = isCreated;
            GetView = getView;
        }

        public Type ViewType { get; }
        public Func<bool> IsCreated { get; }
        public Func<View> GetView { get; }
    }
}
