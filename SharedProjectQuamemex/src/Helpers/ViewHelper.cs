/*
 * Static factories that assemble labels, switches, buttons, sliders and images into grids and
 * stacks, or append them to a caller's layout. Two-column rows go through GetTwoColumnsGrid, which
 * places its halves with AddElementToGrid. NavigationManager and TopGridManager use the same
 * method to place and move their views. Texts come from Pt41Strings, and styles and images from
 * SharedVisualConstants.
 */
using System;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.SkiasVisuals;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers
{
    /// <summary>
    /// Builds the small layouts the views share. A Binding serves one target only, so a caller
    /// passes a new one per call (or a Func that makes one).
    /// </summary>
    public static class ViewHelper
    {
        /// <summary>
        /// Sets row, column and both spans on every call, but adds the view only when the grid is
        /// not yet its parent. Calling it again for a view already in the grid just moves it.
        /// NavigationManager relies on this to shift reused views between the full width (span 3)
        /// and column 0 or 2.
        /// </summary>
        public static void AddElementToGrid(View view, Grid grid, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            if (view.Parent != grid)
            {
                grid.Children.Add(view);
            }
        }

        /// <summary>
        /// Returns a new Binding on each call, so each result can serve its own target.
        /// </summary>
        public static Binding GetBinding(object source, string path, IValueConverter converter = null, object converterParameter = null)
        {
            return new Binding(path, converter: converter, converterParameter: converterParameter, source: source);
        }

        /// <summary>
        /// Each call gives a fresh binding to the shared
        /// ComProtocolConfig.Instance.IsInServiceMode.
        /// </summary>
        public static Binding GetIsInServiceModeBinding()
        {
            return GetBinding(ComProtocolConfig.Instance, nameof(ComProtocolConfig.IsInServiceMode));
        }

        /// <summary>
        /// A header: the bound image (when showImage) and the text.
        /// </summary>
        public static View GetDetailHeaderLabelLayout(Binding imageSourceBinding, string text, bool showImage)
        {
            // The image is always created and bound; showImage only sets its visibility.
            var image = new Image { HeightRequest = 32, WidthRequest = 32, IsVisible = showImage };
            image.SetBinding(Image.SourceProperty, imageSourceBinding);
            var label = new Label { Text = text, Style = SharedVisualConstants.LabelWhiteStyle, FontSize = 20, VerticalTextAlignment = TextAlignment.Center };
            return new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10), Children = { image, label } };
        }

        /// <summary>
        /// The label on the left, the slider's value in valueFormat on the right, the slider below.
        /// </summary>
        public static void AddRightLeftLabelsForSliderAndSlider(StackLayout parent, string label, StepSlider<double> slider, string valueFormat, Binding isVisibleBinding = null)
        {
            var valueLabel = new Label { Style = SharedVisualConstants.LabelWhiteStyle, HorizontalTextAlignment = TextAlignment.End };
            // Follows the slider's Value through stringFormat. With valueFormat "{0:0.00}", a
            // value of 0.5 shows as 0.50.
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(StepSlider<double>.Value), stringFormat: valueFormat, source: slider));
            var labels = GetTwoColumnsGrid(new Label { Text = label, Style = SharedVisualConstants.LabelWhiteStyle }, valueLabel);
            if (isVisibleBinding != null)
            {
                labels.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);
            }
            parent.Children.Add(labels);
            parent.Children.Add(slider);
        }

        /// <summary>
        /// A switch with its text; the command runs when the user toggles it.
        /// </summary>
        public static void AddSingleSwitchAndLabel(StackLayout parent, string text, Binding isToggledBinding, Command command, Func<Binding> isVisibleGetBinding = null)
        {
            // TapEndedCommand carries the command, so it runs when a tap on the switch ends.
            var singleSwitch = new SingleSwitchInOval { Text = text, TapEndedCommand = command, Style = SharedVisualConstants.SingleSwitchInOvalStyle };
            singleSwitch.SetBinding(SingleSwitchInOval.IsToggledProperty, isToggledBinding);
            if (isVisibleGetBinding != null)
            {
                // The factory is called only here, so each switch gets its own Binding.
                singleSwitch.SetBinding(VisualElement.IsVisibleProperty, isVisibleGetBinding());
            }
            parent.Children.Add(singleSwitch);
        }

        public static void AddLabelAndButton(StackLayout parent, string labelText, string buttonText, Command command, Binding isVisibleBinding)
        {
            // The button sits in the Auto column at its natural width, and the label takes the
            // rest.
            var button = new Button { Text = buttonText, Command = command, Style = SharedVisualConstants.BlueButtonStyle };
            var grid = GetTwoColumnsGrid(new Label { Text = labelText, Style = SharedVisualConstants.LabelWhiteStyle, VerticalTextAlignment = TextAlignment.Center }, button);
            grid.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);
            parent.Children.Add(grid);
        }

        public static View GetWifiStack(Command wifiPressedCommand)
        {
            return GetChoiceStack("wifi", new Button { Text = Pt41Strings.Wifi, Command = wifiPressedCommand, Style = SharedVisualConstants.BlueButtonStyle });
        }

        /// <summary>
        /// "Ethernet" is the same word in every offered language.
        /// </summary>
        public static View GetEthStack(Command ethernetPressedCommand, Command advancedEthernetPressedCommand)
        {
            // Only the first button gets the blue style; the second keeps the default look.
            return GetChoiceStack("ethernet",
                new Button { Text = "Ethernet", Command = ethernetPressedCommand, Style = SharedVisualConstants.BlueButtonStyle },
                new Button { Text = Pt41Strings.NetworkConfiguration, Command = advancedEthernetPressedCommand });
        }

        static View GetChoiceStack(string imageName, params View[] buttons)
        {
            // The 80-high image comes first, then the buttons in argument order, all centred
            // vertically inside 20 of padding.
            var stack = new StackLayout { VerticalOptions = LayoutOptions.Center, Padding = new Thickness(20) };
            stack.Children.Add(new Image { Source = SharedVisualConstants.GetImageSource(imageName, "png"), HeightRequest = 80 });
            foreach (var button in buttons)
            {
                stack.Children.Add(button);
            }
            return stack;
        }

        static Grid GetTwoColumnsGrid(View left, View right)
        {
            // The Star column gives the left view all the width that the content-sized Auto column
            // on the right leaves.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            AddElementToGrid(left, grid, 0, 0);
            AddElementToGrid(right, grid, 0, 1);
            return grid;
        }
    }
}
