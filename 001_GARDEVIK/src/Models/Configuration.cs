using System.Collections.Generic;
using System.IO;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Application-wide settings: database location, languages, the operator server's address and
    /// the marketing consent text.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Language used when the device language is not one of ALL_LANGUAGES.
        /// </summary>
        public const string DEFAULT_LANGUAGE = "EN";

        /// <summary>
        /// Languages that have texts and that the settings page can show.
        /// </summary>
        public static readonly List<string> SUPPORTED_LANGUAGES = new List<string> { "PL", "EN" };

        /// <summary>
        /// Device languages accepted at first start; the same codes as SUPPORTED_LANGUAGES, so every
        /// accepted language has its texts.
        /// </summary>
        public static readonly List<string> ALL_LANGUAGES = SUPPORTED_LANGUAGES;

        /// <summary>
        /// Base address of the tour operator's server, with a trailing slash.
        /// </summary>
        public static string SERVER_ADDRESS { get; set; } = "http://127.0.0.1:5080/";

        /// <summary>
        /// Database file in the app's local folder; read on each use, so it follows the platform's
        /// folder.
        /// </summary>
        public static string DATABASE_NAME
        {
            get { return Path.Combine(DependencyService.Get<ITraceable>().GetLocalFolderPath(), "GARDEVIK.db3"); }
        }

        private static readonly Dictionary<string, string> RULES = new Dictionary<string, string>
        {
            { "EN", "I agree to receive marketing information from the tour operator." },
            { "PL", "Wyrażam zgodę na otrzymywanie informacji marketingowych od organizatora wycieczek." }
        };

        /// <summary>
        /// Marketing consent text shown beside its checkbox; unknown languages get the default one.
        /// </summary>
        public static string GetRules(string languageCode)
        {
            return RULES.ContainsKey(languageCode) ? RULES[languageCode] : RULES[DEFAULT_LANGUAGE];
        }
    }
}
