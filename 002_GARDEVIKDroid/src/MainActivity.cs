/*
 * Starts the Xamarin.Forms application on Android and keeps the screen in a fixed orientation for
 * each device type. OnCreate sets the tab and toolbar layouts, then initialises Forms and Maps
 * before loading App. The Activity attribute declares orientation and screen-size changes as
 * handled, so rotation calls OnConfigurationChanged instead of recreating the activity. That
 * handler pins phones to portrait and tablets to landscape.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using Android.Content.Res;

namespace GARDEVIK.Droid
{
    [Activity(Label = "Northwind Tours", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, 
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            Window.ClearFlags(WindowManagerFlags.Fullscreen);

            // These layout resources are set before base.OnCreate, which is the order
            // FormsAppCompatActivity expects.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            Xamarin.Forms.Forms.Init(this, bundle);
            Xamarin.FormsMaps.Init(this, bundle);
            LoadApplication(new App());
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            var orientation = newConfig.Orientation;

            // The lock applies only when the new orientation is portrait or landscape. Idioms
            // other than phone and tablet, and any other orientation value, leave the requested
            // orientation unchanged.
            switch (orientation)
            {
                case Orientation.Landscape:
                case Orientation.Portrait:
                    switch (Xamarin.Forms.Device.Idiom)
                {
                        case Xamarin.Forms.TargetIdiom.Phone:
                            LockRotation(Orientation.Portrait);
                break;
                case Xamarin.Forms.TargetIdiom.Tablet:
                            LockRotation(Orientation.Landscape);
                break;
            }
            break;
    }
        }

        void LockRotation(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Portrait:
                    RequestedOrientation = ScreenOrientation.Portrait;
                    break;
                case Orientation.Landscape:
                    RequestedOrientation = ScreenOrientation.Landscape;
                    break;
            }
        }
    }
}
