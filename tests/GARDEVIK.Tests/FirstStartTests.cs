/*
 * Drives the app's first start and its rules page from end to end. Each test builds sample
 * operator data and starts a phone or tablet session through it, then acts through the screen by
 * tapping, pressing back and answering alerts. It then checks the page type shown, the open alert,
 * and the settings and rows the app wrote to the SQLite database in its files folder. Restart
 * reopens the app on the same files folder, so a test can check what a later start keeps. Every
 * test ends by asserting that no exception escaped UI work.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using SQLite;
using Xunit;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// First start (catalogue, operator, language) against the operator server stand-in, and the rules page.
    /// </summary>
    public class FirstStartTests
    {
        /// <summary>
        /// The tables a first start must create; the test only checks that none of these is
        /// missing, so extra tables in the database do not fail it.
        /// </summary>
        static readonly string[] Tables = { "Translations", "Tours", "ProgramItems", "BasicTrails", "BasicTrailPoints", "Notes",
            "NoteSections", "Attractions", "AlarmNumbers", "CatalogItems", "Settings", "Messages", "TourOperators" };


        /// <summary>
        /// Reads one Setting row by key through a new connection from app.Db(); gives null when no
        /// row has that key.
        /// </summary>
        static async Task<string> Setting(AppSession app, string key) =>
            (await app.Db().Table<Setting>().Where(s => s.Key == key).FirstOrDefaultAsync())?.Value;

        /// <summary>
        /// Compares the full type name, with the namespace chosen by device form: tablet true and
        /// "RulesPage" give "GARDEVIK.Views.Tablet.RulesPage".
        /// </summary>
        static void AssertPage(AppSession app, bool tablet, string name) =>
            Assert.Equal($"GARDEVIK.Views.{(tablet ? "Tablet" : "Phone")}.{name}", app.Page.GetType().FullName);

        /// <summary>Ends the app and starts it again on the same files folder (the caller still disposes the first session).</summary>
        static Task<AppSession> Restart(AppSession first, OperatorData server, bool tablet = false, string locale = null)
        {
            // The first launch is ended and the connection pool reset before the new start opens
            // the same database file.
            first.Launch.End();
            SQLiteAsyncConnection.ResetPool();
            // A null server gives a null address, so AppSession.Start points the app at a closed
            // port and no server answers.
            return AppSession.Start(tablet, server?.Address, locale, filesDir: first.FilesDir);
        }

        /// <summary>
        /// Each row is device form, device locale, and the language code the app is expected to
        /// store and use.
        /// </summary>
        [Theory]
        [InlineData(false, "pl-PL", "PL")]
        [InlineData(true, "de-DE", "EN")]   // a device language the app has no texts for
        public async Task The_first_start_stores_the_catalogue_the_operator_and_the_device_language_and_opens_the_rules(bool tablet, string locale, string language)
        {
            using var data = OperatorData.Sample();
            using var app = await data.Start(tablet, locale);

            AssertPage(app, tablet, "RulesPage");
            Assert.Equal(language, app.App.LanguageCode);
            Assert.Contains(Configuration.GetRules(language), app.Texts);
            var db = app.Db();
            // sqlite_master lists every table in the database file the app created.
            var tables = await db.QueryScalarsAsync<string>("SELECT name FROM sqlite_master WHERE type = 'table'");
            Assert.Empty(Tables.Except(tables));
            var settings = (await db.Table<Setting>().ToListAsync()).ToDictionary(s => s.Key, s => s.Value);
            // Both consents are still "0" because the rules have not been accepted yet; the tuple
            // shows all four values when one differs.
            Assert.Equal(("0", "0", "4.1", language), (settings["AreRulesAccepted"], settings["IsMarketingAccepted"], settings["Version"], settings["LanguageCode"]));
            // The catalogue date must fall within the last minute, so it was written during this
            // start.
            Assert.InRange(DateTime.Parse(settings["LastCatalogUpdateDate"]), DateTime.Now.AddMinutes(-1), DateTime.Now);

            var items = await db.Table<CatalogItem>().ToListAsync();
            // Catalogue names are read back in English through their translation ids, in the order
            // the table returns the rows.
            Assert.Equal(new[] { "Gdansk and Sopot weekend", "Krakow and Wieliczka" },
                await Task.WhenAll(items.Select(i => LanguageHelpers.GetTranslationAsync(db, i.NameTranslationId, "EN"))));
            Assert.Equal(new[] { "catalog1.png", "catalog2.png" }, items.Select(i => i.ImageName));
            // Each catalogue image must be downloaded byte for byte into the files folder under
            // its ImageName.
            foreach (var item in items)
                Assert.Equal(File.ReadAllBytes(data.PathOf("images/" + item.ImageName)), File.ReadAllBytes(Path.Combine(app.FilesDir, item.ImageName)));
            // Single fails unless exactly one operator row was stored.
            var tourOperator = (await db.Table<TourOperator>().ToListAsync()).Single();
            Assert.Equal("Baltyckie Szlaki Podroze", await LanguageHelpers.GetTranslationAsync(db, tourOperator.NameTranslationId, "PL"));
            Assert.Equal(("+48 58 000 00 00", "office@operator.example", "closed"),
                (tourOperator.PhoneNumber, tourOperator.EmailAddress, tourOperator.WorkingHoursSunday));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Without_a_server_an_earlier_database_still_opens_the_app_in_its_language(bool tablet)
        {
            using var data = OperatorData.Sample();
            // The first session stores Polish. The restart has no server and an English device
            // locale, yet the app must open in PL with no alert and skip the rules.
            using var first = await data.StartAccepted(tablet, "pl-PL");
            using var app = await Restart(first, null, tablet, "en-US");

            AssertPage(app, tablet, "AnonymousPage");
            Assert.Null(app.Alert);
            Assert.Equal("PL", app.App.LanguageCode);
            first.AssertNoErrors();
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public async Task Confirming_with_a_box_unticked_shows_the_consent_alert_and_stores_nothing(bool tablet, int tickedBox)
        {
            using var data = OperatorData.Sample();
            using var app = await data.Start(tablet);

            // Only one box is ticked: ElementAt(tickedBox - 1) picks the first or the second
            // unticked box, so the other stays off.
            await app.Tap(app.Screen.Tappables.Where(t => app.Screen.Caption(t).Contains("CheckboxOff")).ElementAt(tickedBox - 1));
            await app.Tap(TranslationsHelper.GetString("CommonConfirmText"));

            Assert.Equal(TranslationsHelper.GetString("RulesAcceptAndMarketingTitle"), app.Alert.Title);
            Assert.Equal(TranslationsHelper.GetString("RulesAcceptAndMarketingText"), app.Alert.Message);
            await app.Answer(TranslationsHelper.GetString("CommonOKText"));
            AssertPage(app, tablet, "RulesPage");
            // Neither consent is stored, not even the one whose box was ticked.
            Assert.Equal(("0", "0"), (await Setting(app, "AreRulesAccepted"), await Setting(app, "IsMarketingAccepted")));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false, false, "AnonymousPage")]
        [InlineData(true, false, "AnonymousPage")]
        [InlineData(false, true, "DashboardPage")]
        [InlineData(true, true, "DashboardPage")]
        public async Task Accepting_both_boxes_stores_the_consents_opens_the_home_page_and_later_starts_skip_the_rules(bool tablet, bool tourStored, string home)
        {
            using var data = OperatorData.Sample();
            using var first = await data.Start(tablet);
            // A stored tour makes the home page DashboardPage instead of AnonymousPage, as the
            // InlineData rows pair them.
            if (tourStored)
                await first.Db().InsertAsync(new Tour { AccessCode = "TOUR1", DaysCount = 3, StartDate = DateTime.Today });

            await first.AcceptRules();

            AssertPage(first, tablet, home);
            Assert.Equal(("1", "1"), (await Setting(first, "AreRulesAccepted"), await Setting(first, "IsMarketingAccepted")));
            // The restart keeps the same server, and the second start must open the home page
            // directly, without the rules.
            using var app = await Restart(first, data, tablet);
            AssertPage(app, tablet, home);
            first.AssertNoErrors();
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Back_on_the_rules_asks_to_close_the_app_no_stays_and_yes_exits(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.Start(tablet);

            await app.Back();
            Assert.Equal(TranslationsHelper.GetString("CloseApplicationTitle"), app.Alert.Title);
            Assert.Equal(TranslationsHelper.GetString("CloseApplicationText"), app.Alert.Message);
            // Answering No keeps the rules page and the activity running; the second Back followed
            // by Yes finishes it.
            await app.Answer(TranslationsHelper.GetString("CommonNoText"));
            AssertPage(app, tablet, "RulesPage");
            Assert.False(app.Finished);

            await app.Back();
            await app.Answer(TranslationsHelper.GetString("CommonYesText"));
            Assert.True(app.Finished);
            app.AssertNoErrors();
        }

        [Fact]
        public async Task The_stored_language_holds_after_a_restart_that_does_not_download_the_catalogue()
        {
            using var data = OperatorData.Sample();
            File.SetLastWriteTime(data.PathOf("operators/2.json"), DateTime.Now.AddDays(-1));   // the server's catalogue is older
            using var first = await data.Start(locale: "pl-PL");
            // The number of translations after the first start, compared after the restart to show
            // nothing was added.
            var translations = await first.Db().Table<Translation>().CountAsync();

            using var app = await Restart(first, data, locale: "en-US");

            Assert.Equal(translations, await app.Db().Table<Translation>().CountAsync());   // not downloaded again
            Assert.Equal("PL", app.App.LanguageCode);
            // The default Java locale follows the stored language as well, not the en-US locale of
            // the restart.
            Assert.Equal("pl", Java.Util.Locale.Default.Language);
            Assert.Contains(Configuration.GetRules("PL"), app.Texts);
            first.AssertNoErrors();
            app.AssertNoErrors();
        }
    }
}
