using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.Pages;
using SharedProjectQuamemex.SharedConstants;
using Xamarin.Forms;

namespace SharedProjectQuamemex.Helpers
{
    /// <summary>
    /// Dialogs are Forms views laid into MainPage's dialogs grid, one at a time: a dialog asked for
    /// while another is open waits until that one is answered. Every action is a Button. All UI
    /// work is posted to the main thread, since callers run on background threads too.
    /// </summary>
    public static class DialogsManager
    {
        public enum DialogType
        {
            TextBox,
            Toast,
            EntryTypeText
        }

        public class ActionSheetResult<T>
        {
            public ActionSheetResult(T data)
            {
                Data = data;
            }

            /// <summary>
            /// The chosen item; default when the sheet was cancelled.
            /// </summary>
            public T Data { get; }
        }

        // One dialog at a time in each page's dialogs grid.
        static readonly ConditionalWeakTable<Grid, SemaphoreSlim> _dialogLocks = new ConditionalWeakTable<Grid, SemaphoreSlim>();
        static int _toastNumber;

        static AppBase App => (AppBase)Application.Current;

        public static void MyShowLoading(string text)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                App.AppWidthDataBaseNotGeneric.LoadingText = text;
                App.MainPageBase.MakeLoadingsGridVisible();
            });
        }

        public static void MyHideLoading()
        {
            Device.BeginInvokeOnMainThread(() => App.MainPageBase.MakeLoadingsGridInVisible());
        }

        public static void ShowError(string message)
        {
            _ = ShowOkMessage(Pt41Strings.Error, message);
        }

        public static void ShowSuccess(string message)
        {
            _ = ShowOkMessage("", message);
        }

        /// <summary>
        /// Shows the text in the toast stack for 2 s; a newer toast replaces it and restarts the
        /// time.
        /// </summary>
        public static void ShowToast(string text)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var toast = App.MainPageBase.ToastStack;
                ((Label)toast.Children[0]).Text = text;
                toast.IsVisible = true;
                var number = ++_toastNumber;
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    if (number == _toastNumber)
                    {
                        toast.IsVisible = false;
                    }
                    return false;
                });
            });
        }

        public static Task ShowOkMessage(string title, string message, DialogType type = DialogType.TextBox)
        {
            return ShowDialog<bool>(title, message, type, (stack, close) => stack.Children.Add(NewButton(Pt41Strings.Ok, () => close(true))));
        }

        public static Task<bool> ShowOkCancelMessage(string title, string message, DialogType type = DialogType.TextBox, string okText = null, string cancelText = null)
        {
            return ShowDialog<bool>(title, message, type, (stack, close) =>
                AddOkCancel(stack, () => close(true), () => close(false), okText, cancelText));
        }

        public static Task<bool> ShowYesNoAnswer(string title, string message, DialogType type)
        {
            return ShowOkCancelMessage(title, message, type);
        }

        /// <summary>
        /// The typed text on OK (empty if nothing), null on Cancel.
        /// </summary>
        public static Task<string> PromptAsync(string title, string initialText, string placeholder, DialogType type, int maxLength = int.MaxValue, bool isPassword = false, bool isNumeric = false)
        {
            return ShowDialog<string>(title, null, type, (stack, close) =>
            {
                var entry = new Entry
                {
                    Text = initialText,
                    Placeholder = placeholder,
                    MaxLength = maxLength,
                    IsPassword = isPassword,
                    Keyboard = isNumeric ? Keyboard.Numeric : type == DialogType.EntryTypeText ? Keyboard.Text : Keyboard.Default
                };
                stack.Children.Add(entry);
                AddOkCancel(stack, () => close(entry.Text ?? ""), () => close(null));
            });
        }

        public static Task<ActionSheetResult<T>> DisplayActionSheet<T>(string title, List<T> list, Func<T, string> value)
        {
            return ShowDialog<ActionSheetResult<T>>(title, null, DialogType.TextBox, (stack, close) =>
            {
                foreach (var item in list)
                {
                    stack.Children.Add(NewButton(value(item), () => close(new ActionSheetResult<T>(item))));
                }
                stack.Children.Add(NewButton(Pt41Strings.Cancel, () => close(new ActionSheetResult<T>(default))));
            });
        }

        /// <summary>
        /// One switch per item, on for the items in selectedItems. OK gives the switched-on items,
        /// Cancel null.
        /// </summary>
        public static Task<List<T>> DisplayActionSheetMultipleItems<T>(string title, List<T> items, Func<T, string> display, List<T> selectedItems)
        {
            return ShowDialog<List<T>>(title, null, DialogType.TextBox, (stack, close) =>
            {
                var switches = new List<Switch>();
                foreach (var item in items)
                {
                    var itemSwitch = new Switch { IsToggled = selectedItems != null && selectedItems.Contains(item) };
                    switches.Add(itemSwitch);
                    stack.Children.Add(new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { itemSwitch, new Label { Text = display(item), TextColor = Color.Black, VerticalOptions = LayoutOptions.Center } }
                    });
                }
                AddOkCancel(stack, () => close(items.Where((item, i) => switches[i].IsToggled).ToList()), () => close(null));
            });
        }

        /// <summary>
        /// Asks for the device's IP address, port and password. OK stores valid values on
        /// SelectedDevice, the password (up to 6 characters, may stay empty) where the handshake
        /// reads it, and gives true; invalid ones show an error and keep the dialog open. Cancel
        /// gives false.
        /// </summary>
        public static Task<bool> LetUserDoWifiSettings()
        {
            return ShowDialog<bool>(Pt41Strings.Connect, null, DialogType.TextBox, (stack, close) =>
            {
                var device = App.AppWidthDataBaseNotGeneric.SelectedDevice;
                var ipEntry = new Entry { Text = device.IpAddress, Placeholder = "IP" };
                var portEntry = new Entry { Text = device.PortNumber == 0 ? "" : device.PortNumber.ToString(), Placeholder = "Port", Keyboard = Keyboard.Numeric };
                var passwordEntry = new Entry { Text = ComProtocolConfig.Instance.DevicePasswordSetByUser, Placeholder = "Password", MaxLength = 6 };
                var errorLabel = new Label { Text = Pt41Strings.Error, TextColor = Color.Red, IsVisible = false };
                stack.Children.Add(ipEntry);
                stack.Children.Add(portEntry);
                stack.Children.Add(passwordEntry);
                stack.Children.Add(errorLabel);
                AddOkCancel(stack, () =>
                {
                    var ip = ipEntry.Text?.Trim();
                    if (IpAddressHelper.LoadIpAddressFromString(ip) == null || !ushort.TryParse(portEntry.Text?.Trim(), out var port) || port == 0)
                    {
                        errorLabel.IsVisible = true;
                        return;
                    }
                    device.IpAddress = ip;
                    device.PortNumber = port;
                    ComProtocolConfig.Instance.DevicePasswordSetByUser = passwordEntry.Text ?? "";
                    close(true);
                }, () => close(false));
            });
        }

        /// <summary>
        /// Waits for the open dialog to close, then shows a new one: title, message and the content
        /// addContent puts in, which calls close(result) to remove the dialog and return result.
        /// A Toast dialog sits at the top, the others in the middle.
        /// </summary>
        static async Task<TResult> ShowDialog<TResult>(string title, string message, DialogType type, Action<StackLayout, Action<TResult>> addContent)
        {
            var dialogLock = _dialogLocks.GetValue(App.MainPageBase.GetDialogsGrid(), g => new SemaphoreSlim(1, 1));
            await dialogLock.WaitAsync();
            try
            {
                var done = new TaskCompletionSource<TResult>();
                Device.BeginInvokeOnMainThread(() =>
                {
                    var grid = App.MainPageBase.GetDialogsGrid();
                    var stack = new StackLayout { Padding = 20, BackgroundColor = Color.White };
                    if (!string.IsNullOrEmpty(title))
                    {
                        stack.Children.Add(new Label { Text = title, FontAttributes = FontAttributes.Bold, TextColor = Color.Black });
                    }
                    if (!string.IsNullOrEmpty(message))
                    {
                        stack.Children.Add(new Label { Text = message, TextColor = Color.Black });
                    }
                    addContent(stack, result =>
                    {
                        grid.Children.Clear();
                        grid.IsVisible = false;
                        done.TrySetResult(result);
                    });
                    grid.Children.Add(new ScrollView
                    {
                        Content = stack,
                        Margin = 20,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = type == DialogType.Toast ? LayoutOptions.Start : LayoutOptions.Center
                    });
                    grid.IsVisible = true;
                });
                return await done.Task;
            }
            finally
            {
                dialogLock.Release();
            }
        }

        static Button NewButton(string text, Action tapped)
        {
            return new Button { Text = text, Style = SharedVisualConstants.BlueButtonStyle, Command = new Command(tapped) };
        }

        static void AddOkCancel(StackLayout stack, Action ok, Action cancel, string okText = null, string cancelText = null)
        {
            stack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { NewButton(okText ?? Pt41Strings.Ok, ok), NewButton(cancelText ?? Pt41Strings.Cancel, cancel) }
            });
        }
    }
}
