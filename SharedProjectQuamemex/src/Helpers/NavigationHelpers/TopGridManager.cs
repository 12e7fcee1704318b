/*
 * Builds and refreshes the bar above the views. The constructor lays out the back button, a title
 * bound to appData.Title and the front icon row in a three-column grid, plus a hidden side icon
 * row. Callers pass the icon views to ActualiseTopStacks, which asks NavigationManager what is
 * shown and sorts the icons between the two rows. The back button runs OnBackClicked, which may
 * reset navigation before handing over to the caller's command.
 */
using System.Collections.Generic;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers.NavigationHelpers
{
    /// <summary>
    /// The top bar (ViewsGrid row 0): back button, title and the icons of the front view. The
    /// alternative top stack (row 1) holds, in two columns, the icons of the main view on the
    /// left. refreshButtonSpace is the spacing between icons; with isBackToTopInsteadOfBack the
    /// back button first returns to the root screen.
    /// </summary>
    public class TopGridManager
    {
        readonly Command _backClickedCommand;
        readonly NavigationManager _navigationManager;
        readonly bool _isBackToTopInsteadOfBack;
        readonly Grid _topStack;
        readonly Button _backButton;
        readonly StackLayout _frontIcons;
        readonly StackLayout _sideIcons;

        public TopGridManager(AppWidthDataBaseNotGeneric appData, Command backClickedCommand, NavigationManager navigationManager, int refreshButtonSpace = 5, bool isBackToTopInsteadOfBack = false)
        {
            _backClickedCommand = backClickedCommand;
            _navigationManager = navigationManager;
            _isBackToTopInsteadOfBack = isBackToTopInsteadOfBack;

            // Hidden until ActualiseTopStacks finds something to go back to.
            _backButton = new Button
            {
                Text = "<",
                ImageSource = SharedVisualConstants.GetImageSource("back", "png"),
                IsVisible = false,
                Command = new Command(OnBackClicked)
            };
            var title = new Label { Style = SharedVisualConstants.LabelWhiteStyle, VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(AppWidthDataBaseNotGeneric.Title), source: appData));
            _frontIcons = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = refreshButtonSpace };

            _topStack = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Spans three columns of the grid it is placed in, as wide as NavigationManager's
            // views from column 0 to column 2.
            Grid.SetColumnSpan(_topStack, 3);
            ViewHelper.AddElementToGrid(_backButton, _topStack, 0, 0);
            ViewHelper.AddElementToGrid(title, _topStack, 0, 1);
            ViewHelper.AddElementToGrid(_frontIcons, _topStack, 0, 2);

            _sideIcons = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = refreshButtonSpace };
            // Two equal halves around a 10-wide gap, with the side icons in the left half.
            AlternativeTopStack = new Grid
            {
                IsVisible = false,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(10) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            ViewHelper.AddElementToGrid(_sideIcons, AlternativeTopStack, 0, 0);
        }

        public Grid AlternativeTopStack { get; }

        public Grid GetTopStack()
        {
            return _topStack;
        }

        /// <summary>
        /// Shows the back button while there is somewhere to go back to, and the icons that apply
        /// to the shown views.
        /// </summary>
        public void ActualiseTopStacks(List<TopStackNavigationView> items, bool isTwoColumns)
        {
            _backButton.IsVisible = _navigationManager.BackNavigationItemsCount > 0;
            // Both rows are emptied first, so each icon ends up in at most one row and icons that
            // no longer apply disappear.
            _frontIcons.Children.Clear();
            _sideIcons.Children.Clear();
            var frontViewType = _navigationManager.FrontViewType;
            // Side icons only apply in two columns; otherwise the side type is null.
            var sideViewType = isTwoColumns ? _navigationManager.SideViewType : null;
            // An item that matches the front view goes only to the front row, because of the else.
            // Example: main view A beside second view B makes the front B and the side A. B's
            // icons go right, A's icons go left, and the alternative stack is shown.
            foreach (var item in items)
            {
                if (item.IsShownWith(frontViewType))
                {
                    _frontIcons.Children.Add(item);
                }
                else if (item.IsShownWith(sideViewType))
                {
                    _sideIcons.Children.Add(item);
                }
            }
            AlternativeTopStack.IsVisible = _sideIcons.Children.Count > 0;
        }

        void OnBackClicked()
        {
            // BackToRoot runs at once when called on the main thread, as a click is. The root
            // screen is therefore shown and the history cleared before the command executes. The
            // command runs in both cases.
            if (_isBackToTopInsteadOfBack)
            {
                _navigationManager.BackToRoot();
            }
            _backClickedCommand.Execute(null);
        }
    }
}
