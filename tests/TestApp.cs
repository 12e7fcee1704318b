using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Pt41Device;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pt41Tests
{
    /// <summary>
    /// Starts the app as the host does: HOME in a new temporary folder, the controller stand-in
    /// in-process on a free port, then the launcher activity.
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        public Controller Device { get; } = new Controller();
        public string Home { get; private set; }

        public TestApp(bool desktop = false, string home = null)
        {
            Device.Start(0);
            Start(desktop, home);
        }

        public void Start(bool desktop = false, string home = null)
        {
            Home = home ?? Directory.CreateTempSubdirectory("pt41").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            AppRunner.Start(desktop, Device.Port);
            WaitFor("Zone 1");
            Settle();
        }

        /// <summary>
        /// Pumps until the async work the app began has ended (saves, batches and the messages
        /// they queue), as it has in real time long before a user acts.
        /// </summary>
        public void Settle()
        {
            Assert.True(AppRunner.RunUntil(Settled, TimeSpan.FromSeconds(60)), "still running: " + HeadlessPlatform.PendingOperations);
        }

        // An app still waiting for a configuration to be chosen has no database and runs nothing
        // but that wait.
        static bool Settled() => HeadlessPlatform.PendingOperations == 0 || !((Pt41Lib.App)Xamarin.Forms.Application.Current).IsDbReady;

        public bool Shows(string text)
        {
            var texts = AppRunner.VisibleTexts();
            return texts.Contains(text) || texts.Contains("[" + text + "]");
        }

        public void WaitFor(string text, int seconds = 20)
        {
            Assert.True(AppRunner.RunUntil(() => Shows(text), TimeSpan.FromSeconds(seconds)),
                "not shown: " + text + "\n" + string.Join("\n", AppRunner.VisibleTexts()));
        }

        public void Tap(string text)
        {
            WaitFor(text);
            Assert.True(AppRunner.Tap(text), "cannot tap " + text);
            AppRunner.Pump();
        }

        /// <summary>
        /// Taps Connect and gives the connect dialog 127.0.0.1 and the port; on the desktop head
        /// the connect sheet is answered with USB. direction: the answer to the transfer sheet,
        /// or null where it is not expected. password: typed into the dialog, or null to leave it.
        /// </summary>
        public void Connect(string direction, int port = 0, bool usb = false, string password = null)
        {
            Tap("Connect");
            if (usb)
            {
                Tap("USB");
            }
            else
            {
                WaitFor("Cancel");
                var entries = Entries(Xamarin.Forms.Application.Current.MainPage).ToList();
                entries[0].Text = "127.0.0.1";
                entries[1].Text = (port == 0 ? Device.Port : port).ToString();
                entries[2].Text = password ?? entries[2].Text;
                Tap("OK");
            }
            if (direction != null)
            {
                Tap(direction);
            }
        }

        static IEnumerable<Xamarin.Forms.Entry> Entries(Xamarin.Forms.Element element)
        {
            if (element is Xamarin.Forms.VisualElement visual && !visual.IsVisible)
            {
                return Enumerable.Empty<Xamarin.Forms.Entry>();
            }
            return (element is Xamarin.Forms.Entry entry ? new[] { entry } : Enumerable.Empty<Xamarin.Forms.Entry>())
                .Concat(element.LogicalChildren.SelectMany(Entries));
        }

        public List<byte[]> Received(byte first)
        {
            lock (Device.Memory)
            {
                return Device.Handler.Received.Where(f => f[0] == first).ToList();
            }
        }

        public void Dispose()
        {
            // The next test starts a new app in this process: let the work in flight end (a batch
            // that ended after the controller stopped would clear the next app's connection) and
            // answer the dialogs, open or still waiting: dialogs show one at a time, in turn, so a
            // last one asked for once the work has ended shows after all of them. One left waiting
            // would show over the next app's dialogs and close them with it.
            System.Threading.Tasks.Task last = null;
            AppRunner.RunUntil(() =>
            {
                AppRunner.Tap("OK");
                AppRunner.Tap("Cancel");
                if (!Pt41Lib.App.Semaphore.WaitOne(0))
                {
                    return false;
                }
                Pt41Lib.App.Semaphore.Release();
                if (Settled() && last == null)
                {
                    last = SharedProjectQuamemex.Helpers.DialogsManager.ShowOkMessage("", "");
                }
                return last != null && last.IsCompleted && Settled();
            }, TimeSpan.FromSeconds(60));
            Device.Stop();
        }
    }
}
