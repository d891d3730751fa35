using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Java.Util;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.Language))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of ILanguageable: the language of the device's default locale, e.g. "PL".
    /// </summary>
    public class Language : ILanguageable
    {
        public string GetCode()
        {
            // Java gives the ISO 639 code in lower case; the app's language codes are upper case.
            return Locale.Default.Language.ToUpperInvariant();
        }
    }
}
