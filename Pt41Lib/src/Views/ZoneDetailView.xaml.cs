/*
 * Code-behind for a zone detail grid that loads its XAML, keeps the binding context as its view
 * model, and on resize gives two oval switches matching side margins.
 */
using System;
using Pt41Lib.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SharedProjectQuamemex.SkiasVisuals;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneDetailView : Grid
    {
        #region Private Fields

        ZoneDetailViewModel _viewModel;

        const double maxSwitchInOvalWidth = 220;

        #endregion
        
        #region Constructor

        public ZoneDetailView()
        {
            InitializeComponent();

            _viewModel = (ZoneDetailViewModel)BindingContext;
        }
        #endregion

        #region Event handlers

        void OnSizeChanged(object sender, EventArgs e)
        {
            // The width left after two 220-wide ovals is split into four side margins, so a width
            // of 1000 gives (1000 - 440) / 4 = 140.
            double horizontalMargin = (Width - maxSwitchInOvalWidth * 2) / 4;
            // Widths under 460 would give a negative margin (400 gives -10), so it is raised to 5.
            horizontalMargin = Math.Max(5, horizontalMargin);
            PrioritySwitchInOval.Margin = new Thickness(
                horizontalMargin, 0, horizontalMargin, 0);

            ThermostatSwitchInOval.Margin = new Thickness(
                horizontalMargin, 0, horizontalMargin, 0);
        }
        #endregion
    }
}
