/*
 * Supplies Android locale and location answers to shared Xamarin.Forms code, registered through
 * the Dependency attribute so the shared layer can resolve it by its interface. Locale reads and
 * writes go through the process-wide Java default locale, so a SetLocale call changes what
 * GetCurrentCultureInfo returns next. Each location call looks up the system LocationManager
 * afresh, and no state is held between calls.
 */
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using System.Globalization;
using Java.Util;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;
using System;
using Android.Locations;

[assembly: Dependency(typeof(GARDEVIK.Droid.Localize))]

namespace GARDEVIK.Droid
{
    public class Localize : ILocalizable
    {
        public event EventHandler LocalizationStatusChanged;

        public CultureInfo GetCurrentCultureInfo()
        {
            // Any underscore in the Java language code is turned into the hyphen that .NET culture
            // names use.
            return new CultureInfo(Locale.Default.Language.Replace("_", "-"));
        }

        public bool GetLocationServiceState()
        {
            LocationManager locationManager = Forms.Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;

            // Only the GPS provider is checked, so a device with network location alone reports
            // false.
            string locationProvider = LocationManager.GpsProvider;

            if (locationManager != null &&
                locationManager.IsProviderEnabled(locationProvider))
            {
                return true;
                
            }
            else
            {
                return false;
            }
                
        }

        public async Task<Position?> GetUserPosition()
        {
            LocationManager locationManager = Forms.Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;
            if (locationManager != null)
            {
                Criteria criteria = new Criteria { Accuracy = Accuracy.Fine };
                // Passing true limits the choice to enabled providers; if none is enabled the
                // result is null and there is no position.
                string bestProvider = locationManager.GetBestProvider(criteria, true);

                // This takes the cached last fix and requests no new one, so a device that has
                // never had a fix yields null.
                Location loc = bestProvider == null ? null : locationManager.GetLastKnownLocation(bestProvider);
                if (loc != null)
                {
                    return  new Position(loc.Latitude, loc.Longitude);
                }
            }
            return null;
        }

        public void SetLocale(string cultureCode)
        {
            var androidLocale = new Locale(cultureCode);
            Locale.Default = androidLocale;
        }
    }
}
