using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.StandIn;
using GARDEVIK.Droid;
using GARDEVIK.Models;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps its state in statics (Device, Application.Current, DependencyService): one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARDEVIK.Tests
{
    /// <summary>
    /// One start of the app through MainActivity on the Android stand-in, with its own files folder, and the screen and
    /// finger a test uses: every action waits until the UI is idle (or only waits for an open alert).
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        readonly bool _ownsFiles;

        AppSession(Screen screen, bool ownsFiles)
        {
            Screen = screen;
            _ownsFiles = ownsFiles;
        }

        /// <summary>
        /// Launches the app on a phone (360x640 dp) or a tablet (1280x800 dp) against the server at <paramref name="server"/>
        /// (default: a closed port on 127.0.0.1, so no server answers) and waits until the UI is idle. Without
        /// <paramref name="filesDir"/> the app gets a new files folder, deleted by Dispose; pass the FilesDir of an earlier
        /// session to start the app again on its data.
        /// </summary>
        public static async Task<AppSession> Start(bool tablet = false, string server = null, string locale = null, double[] location = null, string filesDir = null)
        {
            Configuration.SERVER_ADDRESS = server ?? ClosedServerAddress();
            var launch = tablet ? Launch.Tablet() : Launch.Phone();
            launch.FilesDir = filesDir ?? Path.Combine(Path.GetTempPath(), "gardevik-test-" + Guid.NewGuid().ToString("N"));
            launch.Location = location;
            if (locale != null)
                launch.Locale = locale;
            var session = new AppSession(launch.Start(typeof(MainActivity).Assembly), filesDir == null);
            await session.WhenIdle();
            return session;
        }

        /// <summary>An address on 127.0.0.1 where nothing listens.</summary>
        public static string ClosedServerAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        public Screen Screen { get; }
        public Launch Launch => Screen.Launch;
        public MainActivity Activity => (MainActivity)Launch.Activity;
        public App App => (App)Activity.FormsApplication;
        public string FilesDir => Launch.FilesDir;
        /// <summary>True once the activity has finished: the app has ended.</summary>
        public bool Finished => Screen.Finished;
        /// <summary>The page shown (the top modal, else MainPage).</summary>
        public Page Page => Screen.Page;
        /// <summary>The newest open alert, or null.</summary>
        public Alert Alert => Screen.Alerts.LastOrDefault();
        public IReadOnlyList<string> Texts => Screen.Texts;

        /// <summary>The app's database in its files folder.</summary>
        public SQLite.SQLiteAsyncConnection Db() => new SQLite.SQLiteAsyncConnection(Path.Combine(FilesDir, "GARDEVIK.db3"), true);

        public Task WhenIdle() => Screen.WhenIdle();
        public Task Tap(string text) => Screen.Tap(text);
        public Task Tap(int number) => Screen.Tap(number);
        public Task Back() => Screen.Back();
        public Task Answer(string button) => Screen.Answer(button);
        public Task Pick(int item) => Screen.Pick(item);
        public Task Scan(string code) => Screen.Scan(code);
        public Task Rotate() => Screen.Rotate();
        public Task Tap(VisualElement element) => Screen.Tap(element);

        /// <summary>The home page's tile with this key (the tappable whose binding context is that tile).</summary>
        public VisualElement TileOf(string key) =>
            Screen.Tappables.First(t => t.BindingContext is ViewModels.TileViewModel tile && tile.Key == key);

        /// <summary>Ticks both boxes of the rules page and confirms.</summary>
        public async Task AcceptRules()
        {
            foreach (var box in Screen.Tappables.Where(t => Screen.Caption(t).Contains("CheckboxOff")).ToList())
                await Screen.Tap(box);
            await Tap(TranslationsHelper.GetString("CommonConfirmText"));
        }

        /// <summary>Asserts that the page shown is a T and returns it.</summary>
        public T PageIs<T>() where T : Page => Assert.IsType<T>(Page);

        /// <summary>Asserts that no exception escaped UI work (on Android each would have crashed the app).</summary>
        public void AssertNoErrors() => Assert.True(Screen.Errors.Count == 0, string.Join("\n\n", Screen.Errors));

        public void Dispose()
        {
            Launch.End();
            SQLite.SQLiteAsyncConnection.ResetPool();
            if (_ownsFiles && Directory.Exists(FilesDir))
                Directory.Delete(FilesDir, true);
        }
    }
}
