// Stand-in for what Xamarin.Forms' Android platform sets up in Xamarin.Forms core (Forms.Init): Device.PlatformServices,
// Device.Info, the system resources; plus UiContext, a SynchronizationContext that plays Android's UI thread.
using System;
using System.Collections.Concurrent;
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

namespace Android.StandIn
{
    /// <summary>Device.PlatformServices as Forms.Init sets them on Android, for one launch.</summary>
    sealed class PlatformServices : IPlatformServices
    {
        /// <summary>A timer at least this fast is work done in small steps (e.g. adding list rows): the UI is not idle while it runs.</summary>
        static readonly TimeSpan StepTimer = TimeSpan.FromMilliseconds(100);
        readonly Launch _launch;
        public PlatformServices(Launch launch) { _launch = launch; }

        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public bool IsInvokeRequired => false;
        public void BeginInvokeOnMainThread(Action action) => _launch.Ui.Run(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var steps = interval <= StepTimer;
            if (steps)
                _launch.Ui.BeginWork();
            Task.Run(async () =>
            {
                try { do await Task.Delay(interval); while (!_launch.Ended && _launch.Ui.Run(callback)); }
                finally { if (steps) _launch.Ui.EndWork(); }
            });
        }
        public Ticker CreateTicker() => new InstantTicker();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Caption => 12, NamedSize.Body or NamedSize.Subtitle => 16, NamedSize.Title => 24, NamedSize.Header => 96, _ => 14 };
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(100, widthConstraint), Math.Min(20, heightConstraint)));
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        public void OpenUriAction(Uri uri) =>   // as on Android: an ACTION_VIEW intent for the browser
            _launch.Activity.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())).AddFlags(Android.Content.ActivityFlags.NewTask));
        public void QuitApplication() => _launch.Activity.Finish();
        public Color GetNamedColor(string name) => Color.Default;
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await new HttpClient().GetStreamAsync(uri, cancellationToken);
    }

    sealed class Info : DeviceInfo
    {
        readonly Launch _launch;
        public Info(Launch launch) { _launch = launch; CurrentOrientation = launch.Orientation; }
        public override Size PixelScreenSize => _launch.ScreenSize;
        public override Size ScaledScreenSize => _launch.ScreenSize;
        public override double ScalingFactor => 1;
    }

    sealed class SystemResources : ISystemResourcesProvider   // Application's constructor asks DependencyService for this
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class InstantTicker : Ticker   // animations (FadeTo, ...) jump to their end
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() => SendFinish();
        protected override void DisableTimer() { }
    }

    sealed class Store : IIsolatedStorageFile   // the app's files folder, as on Android
    {
        static string P(string path) => Path.Combine(Launch.Current.FilesDir, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(P(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(P(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(P(path), mode, access, share));
    }

    /// <summary>
    /// Plays the UI thread of one launch: work posted to it (await continuations of code the host started, e.g. async void
    /// OnAppearing or a tapped command) runs on the thread pool but one at a time; exceptions are collected in Errors instead of
    /// ending the process; WhenIdle waits until the UI has nothing left to do.
    /// </summary>
    public sealed class UiContext : SynchronizationContext
    {
        readonly object _gate = new object();
        int _work, _asyncVoid;

        /// <summary>Exceptions that escaped UI work (async void handlers, lifecycle, taps). On Android each would end the app.</summary>
        public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        /// <summary>How many async void methods wait for the user (one per open alert); set by the page host.</summary>
        public Func<int> WaitingOnUser { get; set; } = () => 0;

        public override void Post(SendOrPostCallback d, object state)
        {
            BeginWork();
            ThreadPool.QueueUserWorkItem(_ => { try { Send(d, state); } finally { EndWork(); } });
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            lock (_gate)
            {
                var old = Current;
                SetSynchronizationContext(this);
                try { d(state); }
                catch (Exception e) { Errors.Enqueue(e); }
                finally { SetSynchronizationContext(old); }
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref _asyncVoid);   // an async void method started
        public override void OperationCompleted() => Interlocked.Decrement(ref _asyncVoid);
        internal void BeginWork() => Interlocked.Increment(ref _work);
        internal void EndWork() => Interlocked.Decrement(ref _work);

        public void Run(Action action) => Send(_ => action(), null);
        public T Run<T>(Func<T> func) { T r = default; Send(_ => r = func(), null); return r; }

        /// <summary>No UI work queued or running, and every unfinished async void method waits on an open alert.</summary>
        public bool IsIdle => Volatile.Read(ref _work) == 0 && Volatile.Read(ref _asyncVoid) <= WaitingOnUser();

        /// <summary>Returns once the UI has been idle for two checks in a row (10 ms apart).</summary>
        public async Task WhenIdle(TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(20));
            for (var quiet = 0; quiet < 2; quiet = IsIdle ? quiet + 1 : 0)
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"UI not idle: {_work} work items, {_asyncVoid} async void methods running, {WaitingOnUser()} waiting on alerts");
                await Task.Delay(10);
            }
        }
    }
}
