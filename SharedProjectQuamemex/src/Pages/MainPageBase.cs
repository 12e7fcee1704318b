using System;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Pages
{
    /// <summary>
    /// The app's single page. ViewsGrid has rows top bar, alternative top bar, views and columns
    /// main view, PagesDelimiter, second view; the loading, dialogs and toast layers lie above it.
    /// </summary>
    public abstract class MainPageBase : ContentPage
    {
        public bool WasLoaded { get; set; }

        public abstract Command BackClickedCommand { get; }
        public abstract Func<int> GetBackNavigationItemsCount { get; }
        public abstract StackLayout ToastStack { get; }
        public abstract ContentView PagesDelimiter { get; }
        public abstract Grid ViewsGrid { get; }

        public abstract void MakeLoadingsGridVisible();
        public abstract void MakeLoadingsGridInVisible();
        public abstract Grid GetDialogsGrid();
        public abstract void AddTopGrid(Grid topGrid);
        public abstract void AddAlternativeTopGrid(Grid alternativeTopStack);
    }
}
