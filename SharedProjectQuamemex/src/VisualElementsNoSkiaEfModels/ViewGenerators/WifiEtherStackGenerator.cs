/*
 * Builds the advanced network form as one vertical StackLayout: labelled Entry rows bound to
 * WifiEtherConfig.Instance, an address-mode picker, the selected device's port, and Load, Save and
 * Test buttons that run the caller's commands. The static-address rows are bound to the picker's
 * own SelectedIndex, so they follow the user's pick whatever selectedDhcpIndexBinding maps that
 * index to in the model.
 */
using System;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.Pages;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;

namespace SharedProjectQuamemex.VisualElementsNoSkiaEfModels.ViewGenerators
{
    /// <summary>
    /// The converter's advanced IP settings form. Picker index 0 is DHCP, 1 a static address,
    /// whose fields show only then; the SSID row shows only while notEthernetBinding is true.
    /// The field names are the usual technical terms: Pt41Strings has no such texts.
    /// </summary>
    public static class WifiEtherStackGenerator
    {
        public static View GetAdvancedWifiSettingsStack(Command loadSettings, Command saveSettings, Command doTest, Binding selectedDhcpIndexBinding, Func<Binding> notEthernetBinding)
        {
            var stack = new StackLayout();

            var ssidRow = GetEntryRow(Pt41Strings.SSID, WifiEtherConfig.Instance, nameof(WifiEtherConfig.Ssid));
            ssidRow.SetBinding(VisualElement.IsVisibleProperty, notEthernetBinding());
            stack.Children.Add(ssidRow);

            // The item order sets the index meaning used below and by selectedDhcpIndexBinding:
            // "DHCP" is 0 and "Static IP" is 1; with no selection the index is -1 and the static
            // rows stay hidden.
            var dhcpPicker = new Picker { ItemsSource = new[] { "DHCP", "Static IP" } };
            dhcpPicker.SetBinding(Picker.SelectedIndexProperty, selectedDhcpIndexBinding);
            stack.Children.Add(dhcpPicker);

            var staticStack = new StackLayout();
            staticStack.SetBinding(VisualElement.IsVisibleProperty, ViewHelper.GetBinding(dhcpPicker, nameof(Picker.SelectedIndex),
                new FunctionsConverter<int, bool> { ConvertValueFunc = index => index == 1 }));
            staticStack.Children.Add(GetEntryRow("IP", WifiEtherConfig.Instance, nameof(WifiEtherConfig.IpAddress)));
            staticStack.Children.Add(GetEntryRow("Mask", WifiEtherConfig.Instance, nameof(WifiEtherConfig.Mask)));
            staticStack.Children.Add(GetEntryRow("Gateway", WifiEtherConfig.Instance, nameof(WifiEtherConfig.Gateway)));
            staticStack.Children.Add(GetEntryRow("DNS", WifiEtherConfig.Instance, nameof(WifiEtherConfig.Dns)));
            stack.Children.Add(staticStack);

            // Application.Current must be an AppBase or the cast throws; the row binds to the
            // device selected when the form is built, and SendPortNumberWifiEtherMsgResp reads the
            // same SelectedDevice.PortNumber when sending.
            var selectedDevice = ((AppBase)Application.Current).AppWidthDataBaseNotGeneric.SelectedDevice;
            stack.Children.Add(GetEntryRow("Port", selectedDevice, nameof(selectedDevice.PortNumber), Keyboard.Numeric));

            stack.Children.Add(new Button { Text = "Load", Command = loadSettings, Style = SharedVisualConstants.BlueButtonStyle });
            stack.Children.Add(new Button { Text = "Save", Command = saveSettings, Style = SharedVisualConstants.BlueButtonStyle });
            stack.Children.Add(new Button { Text = "Test", Command = doTest, Style = SharedVisualConstants.BlueButtonStyle });
            return stack;
        }

        /// <summary>
        /// Each row is a two-column grid whose label column takes one third of the width and whose
        /// Entry column takes two thirds; the Entry text is bound to path on source, and keyboard
        /// falls back to Keyboard.Default.
        /// </summary>
        static Grid GetEntryRow(string label, object source, string path, Keyboard keyboard = null)
        {
            var entry = new Entry { Keyboard = keyboard ?? Keyboard.Default };
            entry.SetBinding(Entry.TextProperty, ViewHelper.GetBinding(source, path));
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };
            ViewHelper.AddElementToGrid(new Label { Text = label, Style = SharedVisualConstants.LabelWhiteStyle, VerticalTextAlignment = TextAlignment.Center }, grid, 0, 0);
            ViewHelper.AddElementToGrid(entry, grid, 0, 1);
            return grid;
        }
    }
}
