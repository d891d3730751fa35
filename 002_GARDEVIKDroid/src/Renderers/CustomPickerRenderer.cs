/*
 * Replaces the Android renderer for every Xamarin.Forms Picker, giving the native control the
 * app's "FontSizeBig" text size and centered text when an element is attached.
 */
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Views;

[assembly: ExportRenderer(typeof(Picker), typeof(GARDEVIK.Droid.Renderers.CustomPickerRenderer))]

namespace GARDEVIK.Droid.Renderers
{
    class CustomPickerRenderer : PickerRenderer, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // Styling is skipped when no native control exists yet.
            if (Control != null)
            {
                // The cast throws if the resource is not an OnPlatform<double>; only its Android
                // value is used.
                OnPlatform<double> fontSizeBig = (OnPlatform<double>)(Application.Current as App).Resources["FontSizeBig"];
                this.Control.TextSize = (float)fontSizeBig.Android;
                this.Control.Gravity = GravityFlags.Center;
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
