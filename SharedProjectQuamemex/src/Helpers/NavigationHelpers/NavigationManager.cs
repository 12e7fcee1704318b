using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Pages;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers.NavigationHelpers
{
    /// <summary>
    /// Lays the shown item's views into MainPageBase.ViewsGrid row 2: one column, or main view in
    /// column 0 and second view in column 2 with the delimiter between. Keeps a back history on
    /// top of the default (root) item. Views come from the ViewItem list, created once and reused.
    /// </summary>
    public class NavigationManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Two columns when the page is landscape and at least this wide.
        /// </summary>
        const double TwoColumnsMinWidth = 800;

        readonly ContentView _pagesDelimiter;
        readonly List<ViewItem> _items;
        readonly NavigationItem _rootItem;
        readonly List<NavigationItem> _backHistory = new List<NavigationItem>();
        NavigationItem _currentlyShownItem;
        int _colCount = 1;

        public NavigationManager(ContentView pagesDelimiter, List<ViewItem> items, NavigationItem defaultItem)
        {
            _pagesDelimiter = pagesDelimiter;
            _items = items;
            _rootItem = defaultItem;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NavigationItem CurrentlyShownItem => _currentlyShownItem;

        public int ColCount => _colCount;

        /// <summary>
        /// The history, plus one step to the root when the oldest screen does not show the root's
        /// views.
        /// </summary>
        public int BackNavigationItemsCount
        {
            get
            {
                if (_currentlyShownItem == null)
                {
                    return 0;
                }
                var oldest = _backHistory.Count > 0 ? _backHistory[0] : _currentlyShownItem;
                return _backHistory.Count + (ShowsSameViews(oldest, _rootItem) ? 0 : 1);
            }
        }

        /// <summary>
        /// The view the top bar is about: the visible one in one column, the second one in two.
        /// </summary>
        internal Type FrontViewType
        {
            get
            {
                var item = _currentlyShownItem;
                if (item == null)
                {
                    return null;
                }
                return IsTwoColumnItem(item) ? item.TypeOfSecondView : VisibleType(item);
            }
        }

        /// <summary>
        /// The main view beside the second one in two columns; null otherwise.
        /// </summary>
        internal Type SideViewType => _currentlyShownItem != null && IsTwoColumnItem(_currentlyShownItem) ? _currentlyShownItem.TypeOfMainView : null;

        static AppBase App => (AppBase)Application.Current;

        /// <summary>
        /// doNotGoBackTo: the screen being left is not kept in the history (nor is it when it
        /// shows the same views as the new one).
        /// </summary>
        public void NavigateToView(NavigationItem item, bool doNotGoBackTo = false)
        {
            OnMainThread(() =>
            {
                var current = _currentlyShownItem;
                if (current != null && !doNotGoBackTo && !current.DoNotGoBackTo && !ShowsSameViews(current, item))
                {
                    _backHistory.Add(current);
                }
                Show(item);
            });
        }

        public void NavigateToView(Type view, bool doNotGoBackTo, bool clearHistory)
        {
            NavigateToView(view, null, doNotGoBackTo, clearHistory);
        }

        /// <summary>
        /// Opens the second view beside the main one; in one column the second view is shown.
        /// </summary>
        public void NavigateToView(Type mainView, Type secondView, bool doNotGoBackTo, bool clearHistory)
        {
            OnMainThread(() =>
            {
                if (clearHistory)
                {
                    _backHistory.Clear();
                }
                NavigateToView(new NavigationItem(mainView, secondView, secondView == null), doNotGoBackTo);
            });
        }

        /// <summary>
        /// Shows the last screen of the history. With an empty history, toRootWhenNoHistory (the
        /// back button) goes to the root screen unless its views are already shown.
        /// </summary>
        public void OnBack(bool toRootWhenNoHistory)
        {
            OnMainThread(() =>
            {
                if (_backHistory.Count > 0)
                {
                    var last = _backHistory[_backHistory.Count - 1];
                    _backHistory.RemoveAt(_backHistory.Count - 1);
                    Show(last);
                }
                else if (toRootWhenNoHistory && _currentlyShownItem != null && !ShowsSameViews(_currentlyShownItem, _rootItem))
                {
                    Show(_rootItem);
                }
            });
        }

        public void BackToRoot()
        {
            OnMainThread(() =>
            {
                _backHistory.Clear();
                Show(_rootItem);
            });
        }

        public void OnSizeChanged()
        {
            OnMainThread(() =>
            {
                if (_currentlyShownItem != null)
                {
                    Actualise(false);
                }
            });
        }

        /// <summary>
        /// Puts the shown item's views into the grid and takes the other created views out.
        /// </summary>
        public void ActualiseViewsState()
        {
            var item = _currentlyShownItem;
            if (item == null)
            {
                return;
            }
            var grid = App.MainPageBase.ViewsGrid;
            var twoColumns = IsTwoColumnItem(item);
            var mainView = twoColumns || item.IsMainShown ? GetView(item.TypeOfMainView) : null;
            var secondView = twoColumns || !item.IsMainShown ? GetView(item.TypeOfSecondView) : null;

            foreach (var viewItem in _items.Where(x => x.IsCreated()))
            {
                var view = viewItem.GetView();
                if (view != mainView && view != secondView && view.Parent == grid)
                {
                    grid.Children.Remove(view);
                }
            }

            if (twoColumns)
            {
                ViewHelper.AddElementToGrid(mainView, grid, 2, 0);
                ViewHelper.AddElementToGrid(secondView, grid, 2, 2);
            }
            else
            {
                ViewHelper.AddElementToGrid(mainView ?? secondView, grid, 2, 0, 1, 3);
            }
            _pagesDelimiter.IsVisible = twoColumns;
        }

        void Show(NavigationItem item)
        {
            _currentlyShownItem = item;
            Actualise(true);
        }

        void Actualise(bool itemChanged)
        {
            var page = App.MainPageBase;
            var colCount = page.Width > page.Height && page.Width >= TwoColumnsMinWidth ? 2 : 1;
            var colCountChanged = colCount != _colCount;
            _colCount = colCount;
            ActualiseViewsState();
            if (colCountChanged)
            {
                RaisePropertyChanged(nameof(ColCount));
            }
            if (itemChanged)
            {
                RaisePropertyChanged(nameof(CurrentlyShownItem));
            }
        }

        View GetView(Type viewType)
        {
            return _items.First(x => x.ViewType == viewType).GetView();
        }

        bool IsTwoColumnItem(NavigationItem item)
        {
            return _colCount == 2 && item.TypeOfSecondView != null;
        }

        static Type VisibleType(NavigationItem item)
        {
            return item.IsMainShown ? item.TypeOfMainView : item.TypeOfSecondView;
        }

        bool ShowsSameViews(NavigationItem a, NavigationItem b)
        {
            if (_colCount == 2)
            {
                return a.TypeOfMainView == b.TypeOfMainView && a.TypeOfSecondView == b.TypeOfSecondView;
            }
            return VisibleType(a) == VisibleType(b);
        }

        /// <summary>
        /// Callers also navigate from message callbacks on background threads.
        /// </summary>
        static void OnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }

        void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
