/*
 * Two buttons where the bindable IsLeftSelected decides which one is blue. Refresh repaints both
 * on every change of that property, and Select is the only path from a tap back to IsLeftSelected
 * and StateChangedCommand. LeftText and RightText are stored directly on the buttons.
 */
using System.Windows.Input;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // Two Buttons, LeftText and RightText; the selected one is blue. Tapping the other one moves
    // IsLeftSelected to it and then runs StateChangedCommand.
    public class RadialItemsSelector : Grid
    {
        /// <summary>
        /// Defaults to true and two-way, so the left button starts selected and the user's choice
        /// flows back to the source.
        /// </summary>
        public static readonly BindableProperty IsLeftSelectedProperty = BindableProperty.Create(nameof(IsLeftSelected), typeof(bool), typeof(RadialItemsSelector), true,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadialItemsSelector)b).Refresh());

        readonly Button _leftButton = new Button();
        readonly Button _rightButton = new Button();

        public RadialItemsSelector()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _leftButton.Clicked += (s, e) => Select(true);
            _rightButton.Clicked += (s, e) => Select(false);
            Children.Add(_leftButton, 0, 0);
            Children.Add(_rightButton, 1, 0);
            // The property callback fires only on change, so the initial colours are painted here.
            Refresh();
        }

        public bool IsLeftSelected { get => (bool)GetValue(IsLeftSelectedProperty); set => SetValue(IsLeftSelectedProperty, value); }
        /// <summary>
        /// Not bindable; these read and write the button's own Text.
        /// </summary>
        public string LeftText { get => _leftButton.Text; set => _leftButton.Text = value; }
        public string RightText { get => _rightButton.Text; set => _rightButton.Text = value; }
        public ICommand StateChangedCommand { get; set; }

        void Select(bool left)
        {
            // Tapping the button already selected does nothing and runs no command.
            if (IsLeftSelected == left)
            {
                return;
            }
            // Set before the command, so the colours have already switched when
            // StateChangedCommand runs.
            IsLeftSelected = left;
            StateChangedCommand?.Execute(null);
        }

        void Refresh()
        {
            _leftButton.BackgroundColor = IsLeftSelected ? SharedVisualConstants.BlueColor : SharedVisualConstants.GreyColorElementsAndUnselected;
            _rightButton.BackgroundColor = IsLeftSelected ? SharedVisualConstants.GreyColorElementsAndUnselected : SharedVisualConstants.BlueColor;
        }
    }
}
