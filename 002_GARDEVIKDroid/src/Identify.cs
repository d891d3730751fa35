using Android.Provider;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.Identify))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of IIdentifyable: the device's Android id, which stays the same for this app on this device.
    /// </summary>
    public class Identify : IIdentifyable
    {
        public string GetIdentifier()
        {
            return Settings.Secure.GetString(Forms.Context.ContentResolver, Settings.Secure.AndroidId);
        }
    }
}
