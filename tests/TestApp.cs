using System;
using System.IO;
using System.Linq;
using Host;
using Pt41Device;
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
        }

        public bool Shows(string text) => AppRunner.VisibleTexts().Contains(text);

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

        public void Dispose()
        {
            Device.Stop();
        }
    }
}
