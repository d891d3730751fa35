/*
 * Loads each supported language's string table from embedded JSON resources once, in the static
 * constructor, into a dictionary keyed by language and then by string key. Lookups fall back to
 * the key itself, so missing text shows as its key instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Models
{
    public class TranslationsHelper
    {
        public static Dictionary<string, Dictionary<string,string>> Translations { get; set; } = new Dictionary<string, Dictionary<string, string>>();

        static TranslationsHelper()
        {
            var assembly = typeof(TranslationsHelper).GetTypeInfo().Assembly;
            
            foreach (var language in Configuration.SUPPORTED_LANGUAGES)
            {
                try
                {
                    var resourceFilePath = $"GARDEVIK.Assets.Translations.{language}.json";
                    // GetManifestResourceStream gives null for a missing resource and StreamReader
                    // then throws, which sends the language to the catch below.
                    using (var stream = new StreamReader(assembly.GetManifestResourceStream(resourceFilePath)))
                    {
                        var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(stream.ReadToEnd());
                        Translations.Add(language, dict);
                    }
                }
                catch (Exception)
                {
                    // A language without its own file gets its own deserialized copy of the
                    // default language's table under its code, so lookups for it still succeed.
                    var resourceFilePath = $"GARDEVIK.Assets.Translations.{Configuration.DEFAULT_LANGUAGE}.json";
                    using (var stream = new StreamReader(assembly.GetManifestResourceStream(resourceFilePath)))
                    {
                        var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(stream.ReadToEnd());
                        Translations.Add(language, dict);
                    }
                }
            }
        }

        public static string GetTranslation(string key, string language)
        {
            try
            {
                // A missing language or key throws KeyNotFoundException and the key is returned,
                // e.g. an unknown key "Hello" yields "Hello".
                return Translations[language][key];
            }
            catch (Exception)
            {
                return key;
            }
        }

        public static string GetString(string key)
        {
            try
            {
                // Uses the running App's LanguageCode; if Application.Current is not the App, the
                // cast gives null and the resulting exception also returns the key.
                var language = (Application.Current as App).LanguageCode;
                return Translations[language][key];
            }
            catch (Exception)
            {
                return key;
            }
        }
    }    
}
