/*
 * Brings the local SQLite database up to date with the server catalogue and records the window
 * size that layouts use. UpdateCatalog reads stored settings, fetches the catalogue, clears and
 * rebuilds the tables when the stored schema version differs, and settles the language before
 * saving items, images and operator details. It then records the time of the update. The App
 * object holds the state shared with the rest of the program: language code, width, height and row
 * heights. The size methods only write these values, and the rules check reads back the consent
 * setting that UpdateCatalog seeds.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Models.API;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// Start-up logic for the app. Each database method opens its own connection to
    /// Configuration.DATABASE_NAME, so no connection is held between calls.
    /// </summary>
    public class InitializationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true when the local data can be used, either freshly updated or still current,
        /// and false when an exception escapes the update. With no server response it returns
        /// whatever the local check found, so a first run without a network gives false.
        /// </summary>
        public async Task<bool> UpdateCatalog()
        {
            try
            {
                DateTime lastUpdateDate = DateTime.MinValue;
                SQLiteAsyncConnection connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME);

                // Stays false when the Setting table is missing or empty. A query on a table that
                // does not yet exist throws, and the catch below leaves this flag false.
                bool isInitialized = false;
                try
                {
                    isInitialized = await connection.Table<Setting>().CountAsync() > 0;

                    if (isInitialized)
                    {
                        // The stored language holds on every start, also when the catalogue is
                        // not downloaded again below.
                        Setting storedLanguage = await connection.Table<Setting>().Where(s => s.Key == "LanguageCode").FirstOrDefaultAsync();
                        if (storedLanguage != null)
                        {
                            (Application.Current as App).LanguageCode = storedLanguage.Value;
                            LanguageHelpers.Update(storedLanguage.Value);
                        }
                        Setting storedLastUpdate = await connection.Table<Setting>().Where(s => s.Key == "LastCatalogUpdateDate").FirstOrDefaultAsync();
                        // If this line throws, for example when the setting row is missing, the
                        // empty catch swallows the error. lastUpdateDate then stays at
                        // DateTime.MinValue and the catalogue counts as outdated, while
                        // isInitialized is already true.
                        lastUpdateDate = DateTime.Parse(storedLastUpdate.Value);
                    }
                }
                catch (Exception)
                { }


                CatalogDTO updateAPI = await APIHelpers.Get<CatalogDTO>("catalog?tid=" + 2);
                if (updateAPI == null)
                {
                    // Without a server response the app can go on only if a database was found, so
                    // the local state becomes the result.
                    return isInitialized;
                }

                // The comparison is strict, so a server date equal to the stored one still leads
                // to a download. For example, with a stored date of 10:00, a server date of 09:00
                // returns here, while 10:00 or 11:00 goes on to refresh.
                if (updateAPI.LastModificationDate < lastUpdateDate)
                {
                    return true;
                }

                bool areRulesAccepted = false;
                bool isMarketingAccepted = false;
                // This string is written under the "Version" key. A database holding any other
                // value, or none, is rebuilt from scratch.
                string currentVersion = "4.1";
                if (isInitialized)
                {
                    Setting settingVersion = await connection.Table<Setting>().Where(s => s.Key == "Version").FirstOrDefaultAsync();
                    if (settingVersion == null || settingVersion.Value != currentVersion)
                    {
                        // Both consent flags are read before the Setting table is dropped, and
                        // they are written back after the rebuild at 112 and 119. The user's
                        // answers therefore outlive the reset, while every other setting, the
                        // language included, is lost.
                        Setting settingRulesAccepted = await connection.Table<Setting>().Where(s => s.Key == "AreRulesAccepted").FirstOrDefaultAsync();
                        Setting settingIsMarketingAccepted = await connection.Table<Setting>().Where(s => s.Key == "IsMarketingAccepted").FirstOrDefaultAsync();
                        areRulesAccepted = settingRulesAccepted != null && settingRulesAccepted.Value == "1";
                        isMarketingAccepted = settingIsMarketingAccepted != null && settingIsMarketingAccepted.Value == "1";

                        await connection.DropTableAsync<Translation>();
                        await connection.DropTableAsync<Tour>();
                        await connection.DropTableAsync<ProgramItem>();
                        await connection.DropTableAsync<BasicTrail>();
                        await connection.DropTableAsync<BasicTrailPoint>();
                        await connection.DropTableAsync<Note>();
                        await connection.DropTableAsync<NoteSection>();
                        await connection.DropTableAsync<Attraction>();
                        await connection.DropTableAsync<AlarmNumber>();
                        await connection.DropTableAsync<CatalogItem>();
                        await connection.DropTableAsync<Setting>();
                        await connection.DropTableAsync<Message>();
                        await connection.DropTableAsync<TourOperator>();

                        // Forces the create-and-seed branch below, as on a first run.
                        isInitialized = false;

                        await Task.Delay(500);
                    }
                }

                // Runs on a first install and after a version reset. It creates every table and
                // seeds the two consent flags and the version, so later lookups of these keys find
                // a row.
                if (!isInitialized)
                {
                    await connection.CreateTableAsync<Translation>();
                    await connection.CreateTableAsync<Tour>();
                    await connection.CreateTableAsync<ProgramItem>();
                    await connection.CreateTableAsync<BasicTrail>();
                    await connection.CreateTableAsync<BasicTrailPoint>();
                    await connection.CreateTableAsync<Note>();
                    await connection.CreateTableAsync<NoteSection>();
                    await connection.CreateTableAsync<Attraction>();
                    await connection.CreateTableAsync<AlarmNumber>();
                    await connection.CreateTableAsync<CatalogItem>();
                    await connection.CreateTableAsync<Setting>();
                    await connection.CreateTableAsync<Message>();
                    await connection.CreateTableAsync<TourOperator>();

                    Setting initialSettingRulesAccepted = new Setting()
                    {
                        Key = "AreRulesAccepted",
                        Value = areRulesAccepted ? "1" : "0"
                    };
                    await connection.InsertAsync(initialSettingRulesAccepted);

                    Setting initialSettingIsMarketingAccepted = new Setting()
                    {
                        Key = "IsMarketingAccepted",
                        Value = isMarketingAccepted ? "1" : "0"
                    };
                    await connection.InsertAsync(initialSettingIsMarketingAccepted);

                    Setting initialSettingVersion = new Setting()
                    {
                        Key = "Version",
                        Value = currentVersion
                    };
                    await connection.InsertAsync(initialSettingVersion);
                }


                Setting settingLanguage = await connection.Table<Setting>().Where(s => s.Key == "LanguageCode").FirstOrDefaultAsync();
                string languageCode = Configuration.DEFAULT_LANGUAGE;
                // No stored language exists on a first run or after a reset. The device's code is
                // used when Configuration.ALL_LANGUAGES contains it, and
                // Configuration.DEFAULT_LANGUAGE otherwise. The choice is saved so later starts
                // take the else branch.
                if (settingLanguage == null)
                {
                    ILanguageable languageProvider = DependencyService.Get<ILanguageable>();
                    languageCode = languageProvider.GetCode();

                    if (!Configuration.ALL_LANGUAGES.Contains(languageCode))
                    {
                        languageCode = Configuration.DEFAULT_LANGUAGE;
                    }

                    settingLanguage = new Setting()
                    {
                        Key = "LanguageCode",
                        Value = languageCode
                    };
                    await connection.InsertAsync(settingLanguage);
                }
                else
                {
                    languageCode = settingLanguage.Value;
                }
                (Application.Current as App).LanguageCode = languageCode;
                // The language is applied before any translation is saved, so the rest of the app
                // sees the final code.
                LanguageHelpers.Update(languageCode);


                // A single client is shared by every image download in the loop below.
                HttpClient httpClient = new HttpClient();

                List<CatalogItem> catalogItemsDB = new List<CatalogItem>();
                foreach (CatalogItemDTO catalogItemAPI in updateAPI.CatalogItems)
                {
                    CatalogItem catalogItemDB = new CatalogItem();
                    // Each text field is stored as a translation row, and only the returned id is
                    // kept on the item. Translation rows are therefore written as each item is
                    // built, before the catalogue table is replaced.
                    catalogItemDB.NameTranslationId = await LanguageHelpers.SaveTranslation(catalogItemAPI.Name, connection);
                    catalogItemDB.DescriptionTranslationId = await LanguageHelpers.SaveTranslation(catalogItemAPI.Description, connection);
                    catalogItemDB.MinimumPriceTranslationId = await LanguageHelpers.SaveTranslation(catalogItemAPI.MinimumPrice, connection);
                    // Download returns the name under which the image is kept, and the item stores
                    // that name rather than the URL.
                    catalogItemDB.ImageName = await APIHelpers.Download(httpClient, catalogItemAPI.ImageUrl);
                    catalogItemDB.WebsiteAddress = catalogItemAPI.WebsiteAddress;
                    catalogItemsDB.Add(catalogItemDB);
                }
                // The catalogue is replaced as a whole on each update, so items from earlier runs
                // do not pile up. All items are inserted in one call after every translation and
                // image has been saved, so a failure before this keeps the earlier catalogue.
                await connection.DropTableAsync<CatalogItem>();
                await connection.CreateTableAsync<CatalogItem>();
                await connection.InsertAllAsync(catalogItemsDB);

                // Only one operator row is kept. It is recreated on every update, once its
                // translations are saved.
                TourOperator operatorDB = new TourOperator();
                // The contact block of the response is expected to be present. If a translation
                // save here throws, the outer catch returns false and the new catalogue items stay
                // in place.
                operatorDB.NameTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.Name, connection);
                operatorDB.StreetTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.Street, connection);
                operatorDB.PostalCode = updateAPI.Contact.PostalCode;
                operatorDB.CityTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.City, connection);
                operatorDB.CityTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.City, connection);
                operatorDB.CountryTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.Country, connection);
                operatorDB.RegistrationTranslationId = await LanguageHelpers.SaveTranslation(updateAPI.Contact.Registration, connection);
                operatorDB.PhoneNumber = updateAPI.Contact.PhoneNumber;
                operatorDB.WebsiteAddress = updateAPI.Contact.WebsiteAddress;
                operatorDB.EmailAddress = updateAPI.Contact.EmailAddress;
                operatorDB.WorkingHoursMonday = updateAPI.Contact.WorkingHoursMonday;
                operatorDB.WorkingHoursTuesday = updateAPI.Contact.WorkingHoursTuesday;
                operatorDB.WorkingHoursWednesday = updateAPI.Contact.WorkingHoursWednesday;
                operatorDB.WorkingHoursThursday = updateAPI.Contact.WorkingHoursThursday;
                operatorDB.WorkingHoursFriday = updateAPI.Contact.WorkingHoursFriday;
                operatorDB.WorkingHoursSaturday = updateAPI.Contact.WorkingHoursSaturday;
                operatorDB.WorkingHoursSunday = updateAPI.Contact.WorkingHoursSunday;
                await connection.DropTableAsync<TourOperator>();
                await connection.CreateTableAsync<TourOperator>();
                await connection.InsertAsync(operatorDB);


                // The row is inserted without a value the first time and then updated. After this
                // both paths hold a row that can be updated.
                Setting settingLastUpdate = await connection.Table<Setting>().Where(s => s.Key == "LastCatalogUpdateDate").FirstOrDefaultAsync();
                if (settingLastUpdate == null)
                {
                    settingLastUpdate = new Setting()
                    {
                        Key = "LastCatalogUpdateDate"
                    };
                    await connection.InsertAsync(settingLastUpdate);
                }
                // The local time is stored as text in the current culture, and the parse at 45
                // reads it back on the next start with DateTime.Parse.
                settingLastUpdate.Value = DateTime.Now.ToString();
                await connection.UpdateAsync(settingLastUpdate);

                return true;
            }
            catch (Exception)
            {
                // Any failure after the early returns ends here. Tables already dropped, created
                // or filled before the failure stay as they are.
                return false;
            }
        }

        /// <summary>
        /// Phone layout: the stored width is 40 less than the given width, and each of four rows
        /// gets a quarter of what is left after a further 60. For a width of 400, Width is 360 and
        /// RowHeight is (360 - 60) / 4 = 75.
        /// </summary>
        public void SizeChangedPhone(double width, double height)
        {

            (Application.Current as App).Width = width - 40;
            (Application.Current as App).Height = height;

            (Application.Current as App).RowHeight =
               ((Application.Current as App).Width - 60) / 4;

        }
        /// <summary>
        /// Tablet layout takes the 40 off the height instead and sizes rows from it. For a height
        /// of 800, Height is 760, RowHeight is (760 - 60) / 4 = 175, and TabletCategoryTileHeight,
        /// which uses the raw height, is (800 - 160) / 2 = 320.
        /// </summary>
        public void SizeChangedTablet(double width, double height)
        {
            (Application.Current as App).Width = width;
            (Application.Current as App).Height = height - 40;

            (Application.Current as App).RowHeight =
               ((Application.Current as App).Height - 60) / 4;

            (Application.Current as App).TabletCategoryTileHeight = (height - 80 - 80) / 2;
        }

        /// <summary>
        /// Reads the consent flag seeded during the rebuild. Only the exact value "1" counts as
        /// accepted, so "0" or any other text gives false.
        /// </summary>
        public async Task<bool> HaveBeenRulesAlreadyAccepted()
        {
            SQLiteAsyncConnection connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME);
            Setting settingRulesAccepted = await connection.Table<Setting>().Where(s => s.Key == "AreRulesAccepted").FirstOrDefaultAsync();
            return settingRulesAccepted.Value == "1";
        }


        public async Task RegisterNotifications(string languageCode)
        {
        }


        /// <summary>
        /// The attribute targets the event's backing field, so the field holding the subscribers is
        /// left out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so it cannot change between the null check
            // and the call.
            var handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
