using Android.App;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.CloseApp))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of IExitable: finishing the only activity closes the app.
    /// </summary>
    public class CloseApp : IExitable
    {
        public void Exit()
        {
            ((Activity)Forms.Context).Finish();
        }
    }
}
