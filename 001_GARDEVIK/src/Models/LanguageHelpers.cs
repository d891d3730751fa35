using System.Threading.Tasks;
using GARDEVIK.Models.API;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using SQLite;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Translated texts in the Translations table, and the app's language.
    /// </summary>
    public class LanguageHelpers
    {
        /// <summary>
        /// Stores one text in every language it has and returns the new row's Id.
        /// </summary>
        public static async Task<int> SaveTranslation(TranslationDTO translation, SQLiteAsyncConnection connection)
        {
            Translation translationDB = new Translation();
            if (translation != null)
            {
                translationDB.DE = translation.DE;
                translationDB.EN = translation.EN;
                translationDB.PL = translation.PL;
                translationDB.RU = translation.RU;
                translationDB.UA = translation.UA;
            }
            await connection.InsertAsync(translationDB);
            return translationDB.Id;
        }

        /// <summary>
        /// Returns the text in the given language (DE, EN, PL, RU or UA), or null when there is none.
        /// </summary>
        public static async Task<string> GetTranslationAsync(SQLiteAsyncConnection connection, int translationId, string languageCode)
        {
            Translation translationDB = await connection.Table<Translation>().Where(t => t.Id == translationId).FirstOrDefaultAsync();
            if (translationDB == null)
            {
                return null;
            }

            switch (languageCode)
            {
                case "DE":
                    return translationDB.DE;
                case "PL":
                    return translationDB.PL;
                case "RU":
                    return translationDB.RU;
                case "UA":
                    return translationDB.UA;
                default:
                    return translationDB.EN;
            }
        }

        /// <summary>
        /// Applies the language to the platform's locale.
        /// </summary>
        public static void Update(string languageCode)
        {
            DependencyService.Get<ILocalizable>().SetLocale(languageCode.ToLowerInvariant());
        }
    }
}
