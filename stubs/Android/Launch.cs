// Stand-in for the Android device and the app process of one launch: screen size and orientation, locale, location fix,
// device id, the app's files folder and assets; and Android's part in starting the MainLauncher activity and rotating.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android.StandIn
{
    public sealed class Launch
    {
        /// <summary>The launch that runs now (Android has one app process; contexts created meanwhile belong to it).</summary>
        public static Launch Current { get; private set; }

        public static Launch Phone() => new Launch { ScreenSize = new Size(360, 640) };
        public static Launch Tablet() => new Launch { ScreenSize = new Size(1280, 800) };

        /// <summary>Screen size in dp as the device is held now (width x height).</summary>
        public Size ScreenSize { get; set; } = new Size(360, 640);
        public int SmallestScreenWidthDp => (int)Math.Min(ScreenSize.Width, ScreenSize.Height);
        public DeviceOrientation Orientation => ScreenSize.Width > ScreenSize.Height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        /// <summary>The app's files folder (Context.FilesDir); Start creates a new temporary one when none is given.</summary>
        public string FilesDir { get; set; }
        /// <summary>The app's assets: the head's Assets folder copied next to the program.</summary>
        public string AssetsDir { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        /// <summary>The device's locale as a culture name (e.g. "pl-PL"); default: the process culture.</summary>
        public string Locale { get; set; } = CultureInfo.CurrentCulture.Name;
        /// <summary>The last GPS fix { latitude, longitude }, or null when the device has none.</summary>
        public double[] Location { get; set; }
        /// <summary>Whether the device's location services (its GPS) are switched on.</summary>
        public bool LocationOn { get; set; } = true;
        /// <summary>Settings.Secure.ANDROID_ID: 16 hex digits, by default the same on every launch on this machine.</summary>
        public string AndroidId { get; set; } = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)), 0, 8).ToLowerInvariant();

        public UiContext Ui { get; } = new UiContext();
        public FormsAppCompatActivity Activity { get; private set; }
        /// <summary>Intents handed to other programs (dialer, mail app, browser) through StartActivity.</summary>
        public List<Content.Intent> StartedIntents { get; } = new List<Content.Intent>();
        /// <summary>True once the app's activity has finished and been destroyed: the app has ended.</summary>
        public bool Ended { get; private set; }

        /// <summary>Does what Android does when the app's icon is tapped: creates the [Activity(MainLauncher = true)] class of the head
        /// and runs OnCreate, OnStart and OnResume on the UI context. Returns the screen to look at and tap.</summary>
        public Screen Start(Assembly head)
        {
            Current = this;
            FilesDir = Directory.CreateDirectory(FilesDir ?? Directory.CreateTempSubdirectory("gardevik-files-").FullName).FullName;
            Java.Util.Locale.Default = LocaleOf(Locale);
            var type = head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity = (FormsAppCompatActivity)Activator.CreateInstance(type);
            Configure();
            Ui.Run(() => { Activity.PerformCreate(); Activity.PerformStart(); Activity.PerformResume(); });
            return new Screen(this);
        }

        /// <summary>The process ends: timers stop.</summary>
        public void End() => Ended = true;

        /// <summary>Turns the device a quarter turn. The screen follows unless the activity has locked its orientation; the activity
        /// declares ConfigChanges.Orientation | ScreenSize, so it stays and gets OnConfigurationChanged, then the pages are laid out again.</summary>
        public void Rotate() => Ui.Run(() => { if (Activity.RequestedOrientation == ScreenOrientation.Unspecified) Turn(); });

        /// <summary>Activity.RequestedOrientation was set: the screen turns to it if it is held the other way.</summary>
        internal void TurnTo(ScreenOrientation requested)
        {
            if (requested == ScreenOrientation.Landscape && Orientation != DeviceOrientation.Landscape
                || requested == ScreenOrientation.Portrait && Orientation != DeviceOrientation.Portrait)
                Turn();
        }

        void Turn()
        {
            ScreenSize = new Size(ScreenSize.Height, ScreenSize.Width);
            Configure();
            Device.Info.CurrentOrientation = Orientation;
            Activity.OnConfigurationChanged(Activity.Resources.Configuration);
            Activity.Host?.Relayout();
        }

        void Configure()
        {
            var c = Activity.Resources.Configuration;
            c.ScreenWidthDp = (int)ScreenSize.Width;
            c.ScreenHeightDp = (int)ScreenSize.Height;
            c.SmallestScreenWidthDp = SmallestScreenWidthDp;
            c.Orientation = Orientation == DeviceOrientation.Landscape ? Content.Res.Orientation.Landscape : Content.Res.Orientation.Portrait;
        }

        /// <summary>The Java locale for a culture name ("pl-PL" gives pl_PL).</summary>
        public static Java.Util.Locale LocaleOf(string cultureName)
        {
            var parts = cultureName.Split('-');
            return new Java.Util.Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : "");
        }
    }
}
