/*
 * A Switch and a label whose state moves both ways through an equality check. The IsToggled
 * property callback pushes new values into the inner Switch, and the Switch's Toggled handler
 * pushes user changes back and runs TapEndedCommand. The check tells the two paths apart, so
 * changes made from code never run the command.
 */
using System.Windows.Input;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace SharedProjectQuamemex.SkiasVisuals
{
    // A Switch beside its Text (the Switch on the left when IsOnTheLeft). A toggle by the user sets
    // IsToggled and then runs TapEndedCommand.
    public class SingleSwitchInOval : Grid
    {
        /// <summary>
        /// Writing the inner Switch raises Toggled, but IsToggled already equals the new value
        /// then, so the handler does nothing.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SingleSwitchInOval), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SingleSwitchInOval)b)._switch.IsToggled = (bool)n);
        /// <summary>
        /// A change moves the two children between columns through PlaceChildren.
        /// </summary>
        public static readonly BindableProperty IsOnTheLeftProperty = BindableProperty.Create(nameof(IsOnTheLeft), typeof(bool), typeof(SingleSwitchInOval), false,
            propertyChanged: (b, o, n) => ((SingleSwitchInOval)b).PlaceChildren());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SingleSwitchInOval));
        public static readonly BindableProperty TapEndedCommandProperty = BindableProperty.Create(nameof(TapEndedCommand), typeof(ICommand), typeof(SingleSwitchInOval));

        readonly Switch _switch = new Switch { VerticalOptions = LayoutOptions.Center };
        readonly Label _label = new Label { Style = SharedVisualConstants.LabelBaseStyle, VerticalTextAlignment = TextAlignment.Center };

        public SingleSwitchInOval()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            _switch.Toggled += (s, e) =>
            {
                // Only a toggle that differs from IsToggled, which is a user toggle, sets the
                // property and runs the command.
                if (IsToggled != e.Value)
                {
                    IsToggled = e.Value;
                    TapEndedCommand?.Execute(null);
                }
            };
            // Added with no column; PlaceChildren sets the columns right after. With IsOnTheLeft
            // false the label is in column 0 and the switch in column 1.
            Children.Add(_label);
            Children.Add(_switch);
            PlaceChildren();
        }

        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public bool IsOnTheLeft { get => (bool)GetValue(IsOnTheLeftProperty); set => SetValue(IsOnTheLeftProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand TapEndedCommand { get => (ICommand)GetValue(TapEndedCommandProperty); set => SetValue(TapEndedCommandProperty, value); }

        void PlaceChildren()
        {
            SetColumn(_switch, IsOnTheLeft ? 0 : 1);
            SetColumn(_label, IsOnTheLeft ? 1 : 0);
        }
    }
}
