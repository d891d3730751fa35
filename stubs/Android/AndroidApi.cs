// Stand-in for the few Mono.Android members (Android.*, Java.*) the GARDEVIK Android head calls. Not an emulation of
// Android: each member does what the head needs from it, reading the device and launch described by Android.StandIn.Launch.
using System;
using System.Collections.Generic;
using System.IO;
using Android.StandIn;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Releases nothing in this stub; in Xamarin.Android, Dispose frees the object's link to
        /// its Java peer.
        /// </summary>
        public void Dispose() { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        /// <summary>
        /// GetFullPath also resolves ".." and "." parts here, which Java's getAbsolutePath leaves
        /// in the path.
        /// </summary>
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
        public override string ToString() => AbsolutePath;
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language, string country = "") { Language = language.ToLowerInvariant(); Country = country.ToUpperInvariant(); }
        /// <summary>The device's locale; Launch.Start sets it from the launch (default: the process culture).</summary>
        public static Locale Default { get; set; } = Launch.LocaleOf(System.Globalization.CultureInfo.CurrentCulture.Name);
        public string Language { get; }
        public string Country { get; }
        public override string ToString() => Country == "" ? Language : Language + "_" + Country;
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object { }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _text;
        Uri(string text) { _text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => _text;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";
            /// <summary>
            /// Only android_id is held, so any other name throws KeyNotFoundException here, where
            /// Android returns null for a setting it does not have.
            /// </summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name) => resolver.Secure[name];
        }
    }
}

namespace Android.Content
{
    using Android.Content.Res;

    [Flags] public enum ActivityFlags { NewTask = 0x10000000 }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver(Launch launch) { Secure = new Dictionary<string, string> { [Android.Provider.Settings.Secure.AndroidId] = launch.AndroidId }; }
        internal IReadOnlyDictionary<string, string> Secure { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;
        public override string ToString() => $"{Action} {Data}" + string.Concat(System.Linq.Enumerable.Select(_extras, e => $" {e.Key}='{e.Value}'"));
    }

    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        /// <summary>The launch (device and app process) this context belongs to.</summary>
        public Launch Launch { get; } = Launch.Current;
        public virtual Resources Resources { get; } = new Resources();
        public virtual Java.IO.File FilesDir => new Java.IO.File(Launch.FilesDir);
        public virtual AssetManager Assets => new AssetManager(Launch.AssetsDir);
        public virtual ContentResolver ContentResolver => new ContentResolver(Launch);
        /// <summary>
        /// Only the location service exists in this stub; any other name gives null, where Android
        /// returns that service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == LocationService ? new Android.Locations.LocationManager(Launch) : null;
        /// <summary>Other programs (dialer, mail app) are not here: the intent is recorded in Launch.StartedIntents.</summary>
        public virtual void StartActivity(Intent intent) => Launch.StartedIntents.Add(intent);
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2, Square = 3 }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; }
        public int ScreenWidthDp { get; set; }
        public int ScreenHeightDp { get; set; }
        public int SmallestScreenWidthDp { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; } = new Configuration();
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        readonly string _folder;
        internal AssetManager(string folder) { _folder = folder; }
        /// <summary>
        /// A missing asset throws System.IO.FileNotFoundException or DirectoryNotFoundException
        /// here; on Android it throws Java.IO.FileNotFoundException.
        /// </summary>
        public Stream Open(string fileName) => System.IO.File.OpenRead(Path.Combine(_folder, fileName));
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Views
{
    [Flags] public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, ForceNotFullscreen = 2048 }
    [Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, CenterVertical = 16, Center = 17 }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        /// <summary>
        /// Only records the flag; no status bar or screen is changed here, unlike Android's window.
        /// </summary>
        public virtual void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public virtual void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public class View : Java.Lang.Object
    {
        public View(Content.Context context) { Context = context; }
        public Content.Context Context { get; }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Content.Context context) : base(context) { }
        public virtual float TextSize { get; set; } = 14;
        public virtual Android.Views.GravityFlags Gravity { get; set; }
        public virtual string Text { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Content.Context context) : base(context) { }
    }
}

namespace Android.App
{
    using Android.Content.PM;
    using Android.Content.Res;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Content.Context
    {
        public virtual Android.Views.Window Window { get; } = new Android.Views.Window();
        ScreenOrientation _requestedOrientation = ScreenOrientation.Unspecified;

        /// <summary>Locks the screen orientation; the screen turns to it after the current UI work if it is held the other way.</summary>
        public ScreenOrientation RequestedOrientation
        {
            get => _requestedOrientation;
            set { _requestedOrientation = value; Launch.Ui.Post(_ => Launch.TurnTo(value), null); }
        }
        public bool IsFinishing { get; private set; }

        /// <summary>
        /// These lifecycle methods are empty here, so an override that skips the base call goes
        /// unnoticed; Android throws SuperNotCalledException for that.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        /// <summary>With nothing else to go back to, Android finishes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>As on Android, the activity is paused, stopped and destroyed after the current UI work; that ends the app.</summary>
        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Launch.Ui.Post(_ => { OnPause(); OnStop(); OnDestroy(); Launch.End(); }, null);
        }

        // what Android's ActivityThread calls; Launch uses them
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
    }
}

namespace Android.Locations
{
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>The device's GPS, on unless the launch switches it off (Launch.LocationOn); it has a fix only when the
    /// launch gives one (Launch.Location). As on Android, a null provider name is refused.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        readonly Launch _launch;
        internal LocationManager(Launch launch) { _launch = launch; }
        public virtual bool IsProviderEnabled(string provider) => provider == GpsProvider && _launch.LocationOn;
        /// <summary>
        /// The criteria argument is ignored: the gps provider is the answer unless only enabled
        /// providers are asked for and location is off.
        /// </summary>
        public virtual string GetBestProvider(Criteria criteria, bool enabledOnly) => !enabledOnly || _launch.LocationOn ? GpsProvider : null;
        /// <summary>
        /// Null gives System.ArgumentException here; Android throws
        /// Java.Lang.IllegalArgumentException.
        /// </summary>
        public virtual Location GetLastKnownLocation(string provider) =>
            provider == null ? throw new ArgumentException("invalid provider: null") : provider == GpsProvider && _launch.LocationOn && _launch.Location is double[] l ? new Location(provider) { Latitude = l[0], Longitude = l[1] } : null;
    }
}
