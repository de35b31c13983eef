// Stand-in for the phone platform (Android/iOS renderers are not available here): the services
// Xamarin.Forms asks of a platform, one UI thread with a work queue, timers on a clock that the
// `wait` command moves, alerts and opened addresses printed as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>The UI thread's queue: posted work, BeginInvokeOnMainThread and await continuations.</summary>
    public sealed class UiContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        readonly AutoResetEvent signal = new AutoResetEvent(false);
        public Thread Thread { get; } = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Enqueue((d, state));
            signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) d(state);
            else
            {
                using var done = new ManualResetEventSlim();
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public bool RunOne()
        {
            if (!queue.TryDequeue(out var work)) return false;
            try { work.Item1(work.Item2); }
            catch (Exception e) { Platform.ReportError(e); }
            return true;
        }

        public bool Wait(int milliseconds) => signal.WaitOne(milliseconds);
        public bool IsEmpty => queue.IsEmpty;
    }

    /// <summary>Counts the HTTP requests in flight, so that the UI waits for the service's answers.</summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public static int InFlight;
        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }
        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref InFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref InFlight);
        }
        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    public sealed class Platform : IPlatformServices
    {
        public static UiContext Ui { get; private set; }
        static readonly List<(TimeSpan due, TimeSpan interval, Func<bool> callback)> timers = new List<(TimeSpan, TimeSpan, Func<bool>)>();
        public static TimeSpan Clock { get; private set; }
        static bool started;

        /// <summary>Makes the calling thread the UI thread and installs the platform services; an app
        /// started again in the same process starts with no timers.</summary>
        public static void Init()
        {
            timers.Clear();
            if (started) return;
            started = true;
            Ui = new UiContext();
            SynchronizationContext.SetSynchronizationContext(Ui);
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            Device.PlatformServices = new Platform();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            var culture = new System.Globalization.CultureInfo("es-MX");
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
            System.Globalization.CultureInfo.CurrentCulture = culture;
            System.Globalization.CultureInfo.CurrentUICulture = culture;
            // The app's own folder, where it keeps its database, exists on a phone from installation.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            dorvira.ScreenSize.Width = 360;
            dorvira.ScreenSize.Height = 740;
        }

        public static void ReportError(Exception e)
        {
            while ((e is AggregateException || e is TargetInvocationException) && e.InnerException != null) e = e.InnerException;
            Console.WriteLine($"ERROR {e.GetType().Name}: {e.Message}");
        }

        static int idleWorkers = int.MaxValue;

        /// <summary>Pool threads running work now; the fewest ever seen is what runs when the app is idle
        /// (threads of whoever hosts the phone), more means the app's background work is running.</summary>
        static int BusyWorkers()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            idleWorkers = Math.Min(idleWorkers, max - available);
            return max - available;
        }

        /// <summary>Runs the UI until nothing is queued, no request is in flight and no timer is due.</summary>
        public static void RunUntilIdle(int maxMilliseconds = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < maxMilliseconds)
            {
                if (Ui.RunOne()) continue;
                if (FireDueTimers()) continue;
                if (HttpWatch.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0 || BusyWorkers() > idleWorkers) { Ui.Wait(10); continue; }
                if (!Ui.Wait(120) && Ui.IsEmpty && HttpWatch.InFlight == 0 && BusyWorkers() <= idleWorkers) return;
            }
        }

        /// <summary>Moves the clock forward, firing each timer when its time comes.</summary>
        public static void Advance(TimeSpan span)
        {
            var end = Clock + span;
            while (true)
            {
                RunUntilIdle();
                var next = timers.Count == 0 ? end : timers.Min(t => t.due);
                if (next > end) break;
                Clock = next > Clock ? next : Clock;
                FireDueTimers();
            }
            Clock = end;
            RunUntilIdle();
        }

        static bool FireDueTimers()
        {
            var due = timers.Where(t => t.due <= Clock).ToList();
            foreach (var t in due)
            {
                timers.Remove(t);
                bool again = false;
                try { again = t.callback(); }
                catch (Exception e) { ReportError(e); }
                if (again) timers.Add((Clock + t.interval, t.interval, t.callback));
            }
            return due.Count > 0;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != Ui.Thread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light, whereas a device reports the theme chosen in its system settings.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// The action runs only when RunUntilIdle pumps the queue, while a phone's main looper runs
        /// posted work continuously.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => Ui.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            if (IsInvokeRequired) { BeginInvokeOnMainThread(() => StartTimer(interval, callback)); return; }
            // Due times are counted on Clock, which only Advance moves, so a timer never fires as
            // real time passes, unlike Device.StartTimer on a phone.
            timers.Add((Clock + interval, interval, callback));
        }

        /// <summary>
        /// Prints the address instead of opening it in another app, as a phone does.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"OPEN {uri}");
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// EnableTimer does nothing, so no frame ticks arrive and ticker-driven animations do not
        /// advance, unlike a device ticker, which signals each frame.
        /// </summary>
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 14, NamedSize.Large => 18,
            NamedSize.Title => 24, NamedSize.Header => 20, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        /// <summary>
        /// Every native view measures 100 by 20, whereas a real renderer measures the native
        /// control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        /// <summary>The app's cache folder (images loaded from addresses keep their copies here).</summary>
        sealed class Store : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Path.GetTempPath(), "dorvira-cache");
            static string Full(string path) => Path.Combine(root, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        sealed class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// Pixel and scaled sizes are the fixed 360 by 740 set in Init with a scale of 1, while
            /// a device reports its own pixels and density.
            /// </summary>
            public override Size PixelScreenSize => new Size(dorvira.ScreenSize.Width, dorvira.ScreenSize.Height);
            public override Size ScaledScreenSize => PixelScreenSize;
            public override double ScalingFactor => 1;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary, so Device.Styles keys resolve to nothing here, unlike a device,
            /// which supplies its system styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
