using System.Threading.Tasks;
using Android.App;
using Android.Views;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.StatusBar))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of IStatusBarSupportable: a full-screen activity window shows no status bar.
    /// </summary>
    public class StatusBar : IStatusBarSupportable
    {
        public Task HideAsync()
        {
            Activity activity = (Activity)Forms.Context;
            activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
            return Task.CompletedTask;
        }
    }
}
