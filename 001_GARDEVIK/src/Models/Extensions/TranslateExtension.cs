/*
 * XAML markup extension that swaps its Text key for the string in the App's current LanguageCode,
 * giving an empty string when Text is null or the found value is empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Models.Extensions
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }
            
            var language = (Application.Current as App).LanguageCode;

            var translated = TranslationsHelper.GetTranslation(Text, language);
            // GetTranslation returns the key itself when the language or key is missing, so this
            // branch only catches empty stored values.
            if (string.IsNullOrEmpty(translated))
            {
                return string.Empty;
            }

            return translated;
        }
    }
}
