using System;

namespace SharedProjectQuamemex.Helpers.NavigationHelpers
{
    /// <summary>
    /// A screen: a main view with an optional second view beside it. In one column only one of
    /// them is visible, the main one when IsMainShown. An item with DoNotGoBackTo is not kept in
    /// the back history when it is left.
    /// </summary>
    public class NavigationItem
    {
        public NavigationItem(Type typeOfMainView, Type typeOfSecondView = null, bool isMainShown = true, bool doNotGoBackTo = false)
        {
            TypeOfMainView = typeOfMainView;
            TypeOfSecondView = typeOfSecondView;
            IsMainShown = isMainShown || typeOfSecondView == null;
            DoNotGoBackTo = doNotGoBackTo;
        }

        public Type TypeOfMainView { get; }
        public Type TypeOfSecondView { get; }
        public bool IsMainShown { get; }
        public bool DoNotGoBackTo { get; }
    }
}
