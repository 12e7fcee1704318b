// Stand-in for the Android renderers behind Xamarin.Forms: a headless platform. The thread that
// calls Forms.Init is the main thread; its queue runs when the host or a test calls Pump, and
// timers run on a clock that AdvanceTime moves, so no one has to wait for them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class HeadlessPlatform
    {
        private class Timer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        private static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();
        private static readonly List<Timer> Timers = new List<Timer>();
        private static int _mainThreadId = -1;
        private static MainThreadContext _context;

        /// <summary>Setting: what Device.RuntimePlatform says (Device.Android, or Device.UWP for a desktop head).</summary>
        public static string RuntimePlatform { get; set; } = Device.Android;

        /// <summary>Setting: what Device.Idiom says.</summary>
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        /// <summary>
        /// How many async void methods begun on the main thread since the last Forms.Init have not
        /// ended yet (the app's start, saves and sends it did not await).
        /// </summary>
        public static int PendingOperations => _context?.Pending ?? 0;

        /// <summary>The timers' clock: time since Reset, moved only by AdvanceTime.</summary>
        public static TimeSpan Now { get; private set; }

        /// <summary>Drops queued work and timers and sets the clock to zero, for a fresh start of the app.</summary>
        public static void Reset()
        {
            Queue.Clear();
            lock (Timers)
            {
                Timers.Clear();
            }
            Now = TimeSpan.Zero;
        }

        public static void BeginInvoke(Action action)
        {
            Queue.Enqueue(action);
        }

        /// <summary>Runs the main thread's queue until it is empty; returns how many actions ran.</summary>
        public static int Pump()
        {
            int count = 0;
            while (Queue.TryDequeue(out var action))
            {
                action();
                count++;
            }
            return count;
        }

        /// <summary>Moves the clock forward, firing every timer that falls due on the way, in order, with the queue pumped around each.</summary>
        public static void AdvanceTime(TimeSpan by)
        {
            var end = Now + by;
            while (true)
            {
                Pump();
                Timer next;
                lock (Timers)
                {
                    next = Timers.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault();
                    if (next == null)
                    {
                        break;
                    }
                    Timers.Remove(next);
                }
                Now = next.Due > Now ? next.Due : Now;
                if (next.Callback())
                {
                    AddTimer(next.Interval, next.Callback);
                }
            }
            Now = end;
        }

        private static void AddTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (Timers)
            {
                Timers.Add(new Timer { Due = Now + interval, Interval = interval, Callback = callback });
            }
        }

        internal static void Init()
        {
            _mainThreadId = Environment.CurrentManagedThreadId;
            _context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(_context);
            Device.PlatformServices = new Services();
            Device.SetIdiom(Idiom);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        /// <summary>
        /// Shows the app full screen, as the renderers would: every element in its tree counts as
        /// rendered, and the main page is laid out at the screen size in units.
        /// </summary>
        internal static void Show(Application application)
        {
            Application.Current = application;
            application.DescendantAdded += (s, e) => Render(e.Element);
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    LayOut(application.MainPage);
                }
            };
            LayOut(application.MainPage);
        }

        private static void LayOut(Page page)
        {
            if (page == null)
            {
                return;
            }
            Render(page);
            foreach (var element in page.Descendants())
            {
                Render(element);
            }
            var metrics = global::Android.Content.Res.Resources.System.DisplayMetrics;
            page.Layout(new Rectangle(0, 0, metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density));
        }

        private static void Render(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }
        }

        private class MainThreadContext : SynchronizationContext
        {
            public int Pending;

            public override void OperationStarted()
            {
                Interlocked.Increment(ref Pending);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref Pending);
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                BeginInvoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        // Steps animations by 16 ms of the timers' clock.
        private class HeadlessTicker : Ticker
        {
            private int _generation;

            protected override void EnableTimer()
            {
                int generation = ++_generation;
                AddTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (generation == _generation)
                    {
                        SendSignals(16);
                    }
                    return generation == _generation;
                });
            }

            protected override void DisableTimer()
            {
                _generation++;
            }
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        private class Services : IPlatformServices
        {
            public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _mainThreadId;

            public string RuntimePlatform => HeadlessPlatform.RuntimePlatform;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                BeginInvoke(action);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                AddTimer(interval, callback);
            }

            public Ticker CreateTicker()
            {
                return new HeadlessTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            }

            // Android's sizes in units.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                return size == NamedSize.Micro ? 10 : size == NamedSize.Caption ? 12 : size == NamedSize.Medium ? 17
                    : size == NamedSize.Large ? 22 : size == NamedSize.Title ? 24 : 14;
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            /// <summary>
            /// A plain estimate: a character is 0.55 em wide, a line 1.3 em high, text wraps at the
            /// width constraint; buttons and entries add padding; other controls take fixed sizes.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string text;
                switch (view)
                {
                    case Label label: text = label.Text ?? label.FormattedText?.ToString(); break;
                    case Button button: text = button.Text; break;
                    case Entry entry: text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text; break;
                    case Editor editor: text = editor.Text; break;
                    case Picker picker: text = picker.SelectedItem?.ToString() ?? picker.Title; break;
                    case Switch _: return new SizeRequest(new Size(50, 30));
                    case Slider _: return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 200 : widthConstraint, 40));
                    default: return new SizeRequest(new Size(40, 40));
                }
                double em = (double)view.GetValue(Label.FontSizeProperty);
                double pad = view is Label ? 0 : 16;
                double width = (text ?? "").Length * em * 0.55, lines = 1;
                if (width + pad > widthConstraint)
                {
                    lines = Math.Ceiling(width / Math.Max(em, widthConstraint - pad));
                    width = Math.Max(em, widthConstraint - pad);
                }
                return new SizeRequest(new Size(width + pad, lines * em * 1.3 + pad), new Size(Math.Min(width, em) + pad, em * 1.3 + pad));
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                throw new NotSupportedException("The headless platform has no network.");
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotSupportedException("The headless platform has no isolated storage.");
            }

            public void OpenUriAction(Uri uri)
            {
                throw new NotSupportedException("The headless platform opens no URIs.");
            }

            public void QuitApplication()
            {
                throw new NotSupportedException("The headless platform does not quit.");
            }
        }
    }
}
