// The host's part, for the host program and for tests: launches the app and acts on its screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content.Res;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Host
{
    /// <summary>
    /// Starts the app as Android would (the launcher activity, which starts MainActivity) and acts
    /// on its screen like a user. The thread that calls Start is the app's main thread; call the
    /// other members from it.
    /// </summary>
    public static class AppRunner
    {
        public static FileDialogStandIn FileDialogs { get; } = new FileDialogStandIn();

        /// <summary>
        /// Android: a 1080x1920 phone at density 3. Desktop: "UWP", idiom Desktop, 1280x800 at
        /// density 1, with the USB stand-in (to 127.0.0.1:usbPort) and FileDialogs registered.
        /// </summary>
        public static void Start(bool desktop = false, int usbPort = 0)
        {
            HeadlessPlatform.Reset();
            HeadlessPlatform.RuntimePlatform = desktop ? Device.UWP : Device.Android;
            HeadlessPlatform.Idiom = desktop ? TargetIdiom.Desktop : TargetIdiom.Phone;
            var metrics = Resources.System.DisplayMetrics;
            metrics.WidthPixels = desktop ? 1280 : 1080;
            metrics.HeightPixels = desktop ? 800 : 1920;
            metrics.Density = desktop ? 1f : 3f;
            if (desktop)
            {
                DependencyService.RegisterSingleton<IUsbDataSender>(new UsbDataSenderStandIn(usbPort));
                DependencyService.RegisterSingleton<IFileDialogService>(FileDialogs);
            }
            var launcher = typeof(Pt41Android.MainActivity).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity.Launch(launcher);
            Pump();
        }

        public static int Pump()
        {
            return HeadlessPlatform.Pump();
        }

        /// <summary>Pumps the main thread until the condition holds (true) or the timeout passes (false).</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                Pump();
                if (condition())
                {
                    return true;
                }
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>Fires the app's timers as if this much time had passed.</summary>
        public static void AdvanceTimers(TimeSpan by)
        {
            HeadlessPlatform.AdvanceTime(by);
        }

        /// <summary>
        /// What the screen shows, in tree order: a Label's text, a Button as [text], a tappable
        /// Image or ImageButton as [file], an Entry as "Entry: text" (or "Entry: (placeholder)"),
        /// a Switch as "Switch: on/off", a Picker as "Picker: selected item".
        /// </summary>
        public static List<string> VisibleTexts()
        {
            return VisibleElements().Select(ShownText).Where(t => !string.IsNullOrEmpty(t)).ToList();
        }

        /// <summary>
        /// Taps the first visible element showing this text (a Button's text, a Label's text, a
        /// tappable image's file name): a Button or ImageButton is clicked; otherwise the nearest
        /// TapGestureRecognizer on the element or its ancestors fires; otherwise a Switch in the
        /// element's parent layout flips. An item of a visible Picker is selected. False when nothing
        /// showing that text can be tapped.
        /// </summary>
        public static bool Tap(string text)
        {
            var picker = VisibleElements().OfType<Picker>().FirstOrDefault(p => p.IsEnabled && p.Items.Contains(text));
            if (picker != null)
            {
                picker.SelectedIndex = picker.Items.IndexOf(text);
                return true;
            }
            foreach (var element in VisibleElements().Where(e => Name(e) == text && e.IsEnabled))
            {
                if (element is Button button)
                {
                    button.SendClicked();
                    return true;
                }
                if (element is ImageButton imageButton)
                {
                    imageButton.SendClicked();
                    return true;
                }
                for (Element e = element; e is View view; e = e.Parent)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        tap.SendTapped(view);
                        return true;
                    }
                }
                var toggle = (element.Parent as Layout)?.Descendants().OfType<Switch>().FirstOrDefault(s => s.IsVisible && s.IsEnabled);
                if (toggle != null)
                {
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Types into the first visible empty Entry, or else the first visible Entry (replacing its text).</summary>
        public static bool Type(string text)
        {
            var entries = VisibleElements().OfType<Entry>().Where(e => e.IsEnabled).ToList();
            var entry = entries.FirstOrDefault(e => string.IsNullOrEmpty(e.Text)) ?? entries.FirstOrDefault();
            if (entry == null)
            {
                return false;
            }
            entry.Text = text;
            return true;
        }

        private static IEnumerable<VisualElement> VisibleElements()
        {
            var page = Application.Current?.MainPage;
            return page == null ? Enumerable.Empty<VisualElement>() : Visible(page);
        }

        private static IEnumerable<VisualElement> Visible(Element element)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                {
                    yield break;
                }
                yield return visual;
            }
            foreach (var child in element.LogicalChildren)
            {
                foreach (var descendant in Visible(child))
                {
                    yield return descendant;
                }
            }
        }

        private static string Name(VisualElement element)
        {
            switch (element)
            {
                case Label label: return label.Text ?? label.FormattedText?.ToString();
                case Button button: return button.Text;
                case ImageButton imageButton: return (imageButton.Source as FileImageSource)?.File;
                case Image image when image.GestureRecognizers.Any(): return (image.Source as FileImageSource)?.File;
                default: return null;
            }
        }

        private static string ShownText(VisualElement element)
        {
            switch (element)
            {
                case Entry entry: return "Entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.Text);
                case Switch toggle: return "Switch: " + (toggle.IsToggled ? "on" : "off");
                case Picker picker: return "Picker: " + picker.SelectedItem;
                case Label _: return Name(element);
                default: return Name(element) == null ? null : "[" + Name(element) + "]";
            }
        }
    }
}
