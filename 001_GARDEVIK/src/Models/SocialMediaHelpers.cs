/*
 * Hands a profile name, unchanged, to the platform's ISocializable service for Facebook, Twitter,
 * Instagram or TripAdvisor; the service is looked up through DependencyService on every call
 * rather than held.
 */
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Opens the operator's social media profiles through the platform.
    /// </summary>
    public class SocialMediaHelpers
    {
        /// <summary>
        /// The profile is not checked here, so a null or empty value goes straight to the platform.
        /// </summary>
        public static void OpenFacebook(string profile)
        {
            DependencyService.Get<ISocializable>().OpenFacebook(profile);
        }

        public static void OpenTwitter(string profile)
        {
            DependencyService.Get<ISocializable>().OpenTwitter(profile);
        }

        public static void OpenInstagram(string profile)
        {
            DependencyService.Get<ISocializable>().OpenInstagram(profile);
        }

        public static void OpenTripAdvisor(string profile)
        {
            DependencyService.Get<ISocializable>().OpenTripAdvisor(profile);
        }
    }
}
