using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SharedProjectQuamemex.VisualElementsNoSkiaEfModels
{
    /// <summary>
    /// A top-bar button (text, image, command) that TopGridManager shows while one of the given
    /// view types is on screen.
    /// </summary>
    public class TopStackNavigationView : Button
    {
        readonly List<Type> _viewTypes;

        public TopStackNavigationView(string text, ImageSource image, Command command, params Type[] shownWithViews)
        {
            Text = text;
            ImageSource = image;
            Command = command;
            _viewTypes = shownWithViews.ToList();
        }

        public bool IsShownWith(Type viewType)
        {
            return viewType != null && _viewTypes.Contains(viewType);
        }
    }
}
