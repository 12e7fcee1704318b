using Xamarin.Forms;

namespace SharedProjectQuamemex.Views
{
    /// <summary>
    /// A list of tappable settings rows, each an icon and a text running its command.
    /// </summary>
    public class SettingsViewBase : ScrollView
    {
        readonly Grid _rows = new Grid { RowSpacing = 5, Padding = new Thickness(10) };

        public SettingsViewBase()
        {
            Content = _rows;
        }

        /// <summary>
        /// Puts the row at position index; the row is enabled while isEnabledBinding is true.
        /// </summary>
        protected void AddSettingsItem(string text, ImageSource image, Command command, int index, Binding isEnabledBinding = null)
        {
            while (_rows.RowDefinitions.Count <= index)
            {
                _rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            var row = new Button { Text = text, ImageSource = image, Command = command, ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 10) };
            if (isEnabledBinding != null)
            {
                row.SetBinding(VisualElement.IsEnabledProperty, isEnabledBinding);
            }
            Grid.SetRow(row, index);
            _rows.Children.Add(row);
        }
    }
}
