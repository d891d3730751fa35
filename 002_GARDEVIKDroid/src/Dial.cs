using Android.Content;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.Dial))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of ICallable: opens the dialer with the number filled in; the user starts the call.
    /// </summary>
    public class Dial : ICallable
    {
        public void Call(string phoneNumber, string phoneName)
        {
            Intent intent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + phoneNumber));
            intent.AddFlags(ActivityFlags.NewTask);
            Forms.Context.StartActivity(intent);
        }
    }
}
