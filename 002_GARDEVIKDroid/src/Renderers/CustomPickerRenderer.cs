using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using GARDEVIK.Forms.Pages.DatabaseFoldersPages;
using GARDEVIK.Forms.ViewModels.DatabaseFoldersViewModels;
using Xamarin.Forms.Platform.Android;
using GARDEVIK.Forms.Extensions;
using GARDEVIK.Forms.Data;
using GARDEVIK.Forms.Data.Abstracts;
using GARDEVIK.Forms.Data.DataManagers;
using GARDEVIK.Forms.Extensions.Implementations;
using GARDEVIK.Forms.Extensions.Enums;
using GARDEVIK.Forms.Utilities;
using GARDEVIK.Forms.Utilities.Implementations;
using GARDEVIK.Forms.Pages.ElementsPages.SignallingElementsPages.GestureElementsPages;
using GARDEVIK.Forms.Pages.ElementsPages.SignallingElementsPages.UniversalElementsPages;
using Android.Text.Method;
using Android.Graphics;
using Android;
using Android.Support.V4.Content;
using Xamarin.Forms;
using Android.Support.V4.App;
using Android.Runtime;
using Android.OS;
using GARDEVIK.Forms.Utilities.SpecifiedEventHandlers;
using GARDEVIK.Forms.Utilities.Paths;
using Android.Views;

[assembly: ExportRenderer(typeof(Picker), typeof(GARDEVIK.Droid.Renderers.CustomPickerRenderer))]

namespace GARDEVIK.Droid.Renderers
{
    /// <summary>
    /// The ExportRenderer attribute above registers this for every Picker, so all Forms pickers get
    /// this styling.
    /// </summary>
    class CustomPickerRenderer : PickerRenderer, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // When Control is null, the picker keeps its default size and gravity.
            if (Control != null)
            {
                // Throws if the current application is not App, or if "FontSizeBig" is missing or
                // not an OnPlatform<double>.
                OnPlatform<double> OPFL = (OnPlatform<double>)(Application.Current as App).Resources["FontSizeBig"];
                // Android reads this single-value text size in scaled pixels, so it follows the
                // user's font scale.
                this.Control.TextSize = (float)OPFL.Android;
                this.Control.Gravity = GravityFlags.Center;
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
