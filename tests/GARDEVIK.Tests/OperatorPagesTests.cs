/*
 * Drives the operator and app pages through an AppSession started by OperatorData, so each test
 * works on its own copy of the sample data. Each test checks three things: what the screen shows,
 * what the app stored in its SQLite database, and which Android intents it started. Most tests run
 * twice through InlineData, once as a phone and once as a tablet, and AssertPage picks the
 * expected page type from that flag. Expected texts are built from translation keys through T, so
 * they follow the translation tables rather than fixed strings. Every test ends with
 * AssertNoErrors as its last check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Views.Controls;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// The operator and app pages (catalogue, contact, messages, settings, about) on phone and tablet, through
    /// MainActivity on the stand-in against the server stand-in's sample data.
    /// </summary>
    public class OperatorPagesTests
    {
        /// <summary>
        /// Returns the raw translation with no arguments applied. Where a text has placeholders,
        /// such as CatalogMinimumPriceFormat or DashboardMessagesTitle inside MessagesTile, the
        /// caller applies string.Format or interpolation itself.
        /// </summary>
        static string T(string key) => TranslationsHelper.GetString(key);


        /// <summary>
        /// Assert.IsType requires the exact runtime type, so a page that merely derives from the
        /// expected one fails. The tablet flag decides which of the two page types is expected.
        /// </summary>
        static void AssertPage<TPhone, TTablet>(AppSession app, bool tablet) where TPhone : Page where TTablet : Page =>
            Assert.IsType(tablet ? typeof(TTablet) : typeof(TPhone), app.Page);

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task The_catalogue_shows_one_slide_per_item_and_more_shows_its_description(bool tablet)
        {
            // The using declarations dispose in reverse order: the app session goes first, then
            // the server and its copied data folder.
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);

            await app.Tap(app.TileOf("catalog"));

            AssertPage<Views.Phone.CatalogPage, Views.Tablet.CatalogPage>(app, tablet);
            // Assert.Equal compares the sequences element by element, so the order of app.Texts is
            // pinned as well as the texts. The order is the header first, then for each item its
            // name, its formatted minimum price and its description.
            Assert.Equal(new[]
            {
                "« " + T("CatalogHeaderTitle"),
                "Gdansk and Sopot weekend", string.Format(T("CatalogMinimumPriceFormat"), "890 PLN"), "Three days by the Baltic sea: old town, pier and beach.",
                "Krakow and Wieliczka", string.Format(T("CatalogMinimumPriceFormat"), "640 PLN"), "Two days in the old capital and its salt mine."
            }, app.Texts);
            // Each image's ClassId carries its file name. The names must equal the ImageName
            // column of the stored CatalogItem rows in table order, which ties the slides to what
            // the database holds.
            var images = app.Screen.FindAll<CustomizableImage>().Select(i => i.ClassId).ToList();
            Assert.Equal((await app.Db().Table<CatalogItem>().ToListAsync()).Select(c => c.ImageName), images);
            // Every image file must also exist in the app's files folder, so a slide that names an
            // image which was never saved locally fails here.
            Assert.All(images, name => Assert.True(File.Exists(Path.Combine(app.FilesDir, name)), name + " is not in the files folder"));

            // Tapping the description text opens an alert with the item's name as title and the
            // full description as message. Answering OK must leave no alert open.
            await app.Tap("Two days in the old capital and its salt mine.");

            Assert.Equal(("Krakow and Wieliczka", "Two days in the old capital and its salt mine."), (app.Alert.Title, app.Alert.Message));
            await app.Answer(T("CommonOKText"));
            Assert.Null(app.Alert);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Contact_shows_the_stored_operator_and_its_tiles_dial_write_and_open_the_website(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);

            await app.Tap(app.TileOf("contact"));

            AssertPage<Views.Phone.ContactPage, Views.Tablet.ContactPage>(app, tablet);
            // The stored address is expected with Environment.NewLine between its lines, so the
            // expectation matches whatever line ending the runtime uses.
            var nl = Environment.NewLine;
            Assert.Equal(new[]
            {
                "« " + T("ContactHeaderTitle"), "Baltic Trails Travel", $"12 Long Market St.{nl}80-830 Gdansk{nl}Poland",
                "Tour operator register no. 1234", "+48 58 000 00 00", "office@operator.example",
                T("ContactTileCallTitle"), T("ContactTileEmailTitle"), T("ContactTileWebsiteTitle")
            }, app.Texts);

            // The recorded intents are compared as a sequence in tap order. A tile that starts no
            // intent, or two, shifts every later pair and fails the comparison.
            await app.Tap(T("ContactTileCallTitle"));
            await app.Tap(T("ContactTileEmailTitle"));
            await app.Tap(T("ContactTileWebsiteTitle"));

            Assert.Equal(new[]
            {
                (Intent.ActionDial, "tel:+48 58 000 00 00"),
                (Intent.ActionSendto, "mailto:office@operator.example"),
                (Intent.ActionView, "http://operator.example/")
            }, app.Launch.StartedIntents.Select(i => (i.Action, i.Data.ToString())));
            app.AssertNoErrors();
        }

        [Fact]
        public async Task On_a_phone_a_message_opens_on_its_page_is_marked_read_and_the_badge_goes_down()
        {
            using var data = OperatorData.Sample();
            // StartWithTour downloads TOUR1, which brings two messages, and both still count
            // towards the messages tile, so its caption starts at 2.
            using var app = await data.StartWithTour("TOUR1");
            Assert.Equal(MessagesTile(2), app.Screen.Caption(app.TileOf("messages")));

            await app.Tap(app.TileOf("messages"));
            AssertMessageList(app);
            await app.Tap("Welcome");

            app.PageIs<Views.Phone.MessagePage>();
            // The sent time is shown as three parts: the date formatted with DateFormat, the
            // translated CommonAtText word, and the hour formatted with HourFormat.
            var sent = new DateTime(2026, 8, 14, 10, 0, 0);
            Assert.Equal(new[]
            {
                "« Welcome", $"{sent.ToString(T("DateFormat"))} {T("CommonAtText")} {sent.ToString(T("HourFormat"))}",
                "Welcome to Gdansk! We meet at 18:00 at the Upland Gate."
            }, app.Texts);
            // ReadFlags reads the database directly, so this proves that opening the message
            // stored it as read, not only that its label style changed.
            Assert.Equal(new[] { ("Welcome", true), ("Boat trip", false) }, await ReadFlags(app));

            await app.Back();
            app.PageIs<Views.Phone.MessagesPage>();
            // Back on the list, only the unopened Boat trip subject is still bold.
            Assert.Equal((false, true), (IsBold(app, "Welcome"), IsBold(app, "Boat trip")));
            await app.Back();
            app.PageIs<Views.Phone.DashboardPage>();
            // After one message is read, the caption on the dashboard drops from 2 to 1.
            Assert.Equal(MessagesTile(1), app.Screen.Caption(app.TileOf("messages")));
            app.AssertNoErrors();
        }

        [Fact]
        public async Task On_a_tablet_a_message_shows_in_the_side_panel_is_marked_read_and_the_header_goes_back()
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet: true);
            Assert.Equal(MessagesTile(2), app.Screen.Caption(app.TileOf("messages")));

            await app.Tap(app.TileOf("messages"));
            AssertMessageList(app);   // the header shows its title (it binds to the page's model since the mend)
            await app.Tap("Welcome");

            app.PageIs<Views.Tablet.MessagesPage>();
            // On a tablet the list and the message body share one page, so the page type stays
            // MessagesPage and the body becomes the last text on screen.
            Assert.Equal("Welcome to Gdansk! We meet at 18:00 at the Upland Gate.", app.Texts.Last());
            Assert.Equal((false, true), (IsBold(app, "Welcome"), IsBold(app, "Boat trip")));
            Assert.Equal(new[] { ("Welcome", true), ("Boat trip", false) }, await ReadFlags(app));

            // Here the header, not the hardware back, returns to the dashboard.
            await app.Tap("« " + T("MessagesHeaderTitle"));

            app.PageIs<Views.Tablet.DashboardPage>();
            Assert.Equal(MessagesTile(1), app.Screen.Caption(app.TileOf("messages")));
            app.AssertNoErrors();
        }

        // newest first, each with its date and hour; unread subjects are bold
        static void AssertMessageList(AppSession app)
        {
            // The Boat trip message was sent later than Welcome, so its subject, date and hour
            // come first. Each row contributes three separate texts: subject, date and hour.
            var boat = new DateTime(2026, 8, 15, 8, 15, 0);
            var welcome = new DateTime(2026, 8, 14, 10, 0, 0);
            Assert.Equal(new[]
            {
                "« " + T("MessagesHeaderTitle"),
                "Boat trip", boat.ToString(T("DateFormat")), boat.ToString(T("HourFormat")),
                "Welcome", welcome.ToString(T("DateFormat")), welcome.ToString(T("HourFormat"))
            }, app.Texts);
            // Both subjects are bold on the first visit because neither has been opened yet.
            Assert.Equal((true, true), (IsBold(app, "Welcome"), IsBold(app, "Boat trip")));
        }

        /// <summary>
        /// Mirrors how Screen.Caption renders a tile grid. For example, 2 gives Grid followed by '2
        /// / ' and the translated messages title in quotes.
        /// </summary>
        static string MessagesTile(int count) => $"Grid '{count} / {T("DashboardMessagesTitle")}'";

        /// <summary>
        /// Single throws when the text is on no label or on more than one, so each subject must
        /// appear exactly once on screen.
        /// </summary>
        static bool IsBold(AppSession app, string text) =>
            app.Screen.FindAll<Label>().Single(l => l.Text == text).FontAttributes.HasFlag(FontAttributes.Bold);

        // each stored message's English subject and read flag, in the order stored
        static async Task<List<(string, bool)>> ReadFlags(AppSession app)
        {
            var db = app.Db();
            var flags = new List<(string, bool)>();
            // Ordering by Id makes the result independent of the order the list page uses. For
            // each message, the subject's Translation row is fetched by its id and its EN column
            // is taken together with the message's IsRead flag.
            foreach (var message in await db.Table<Message>().OrderBy(m => m.Id).ToListAsync())
                flags.Add(((await db.FindAsync<Translation>(message.SubjectTranslationId)).EN, message.IsRead));
            return flags;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Saving_a_language_stores_it_and_opens_the_dashboard_with_the_tour_in_it(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("settings"));

            AssertPage<Views.Phone.SettingsPage, Views.Tablet.SettingsPage>(app, tablet);
            // Single requires exactly one picker on the settings page.
            var picker = app.Screen.FindAll<CustomPicker>().Single();
            Assert.Equal(new[] { "Polski", "English" }, picker.Items);
            Assert.Equal("English", picker.Items[picker.SelectedIndex]);
            // The native Android control behind the picker is checked, so the styling must reach
            // the platform. Its text size must equal the Android value of the FontSizeBig
            // OnPlatform resource cast to float, and its gravity must be centred.
            var styled = Assert.IsAssignableFrom<PickerRenderer>(app.Screen.Host.RendererOf(picker)).Control;
            Assert.Equal((float)((OnPlatform<double>)app.App.Resources["FontSizeBig"]).Android, styled.TextSize);
            Assert.Equal(GravityFlags.Center, styled.Gravity);

            await app.Pick(1);
            await app.Tap(T("SettingsSave"));

            // The pick followed by save must write PL into the Setting row whose key is
            // LanguageCode.
            Assert.Equal("PL", (await app.Db().Table<Setting>().FirstAsync(s => s.Key == "LanguageCode")).Value);
            // The app keeps the code in upper case, while the Java default locale holds the
            // lower-case language, so both forms are checked.
            Assert.Equal(("PL", "pl"), (app.App.LanguageCode, Java.Util.Locale.Default.Language));
            AssertPage<Views.Phone.DashboardPage, Views.Tablet.DashboardPage>(app, tablet);
            Assert.Contains(T("DashboardProgramTitle"), app.Texts);
            await app.Tap(app.TileOf("program"));
            // Opening the programme must show Polish item text, which shows that the downloaded
            // tour content follows the newly stored language.
            Assert.Contains(app.Texts, t => t.Contains("Przyjazd i zakwaterowanie"));
            app.AssertNoErrors();
        }

        [Fact]
        public async Task Without_a_tour_saving_a_language_opens_the_anonymous_page_and_the_catalogue_shows_in_it()
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted();
            await app.Tap(app.TileOf("settings"));

            await app.Pick(1);
            await app.Tap(T("SettingsSave"));

            // With no tour stored, saving lands on the phone anonymous page instead of the
            // dashboard; StartAccepted defaults to a phone here.
            app.PageIs<Views.Phone.AnonymousPage>();
            await app.Tap(app.TileOf("catalog"));
            // Skip(1) drops the header. The first catalogue item must now show its Polish name and
            // description, and its price in the Polish currency form, still wrapped by the price
            // format key.
            Assert.Equal(new[] { "Weekend w Gdansku i Sopocie", string.Format(T("CatalogMinimumPriceFormat"), "890 zl"), "Trzy dni nad Baltykiem: stare miasto, molo i plaza." },
                app.Texts.Skip(1).Take(3));
            app.AssertNoErrors();
        }

        [Fact]
        public async Task On_a_tablet_cancel_goes_back_without_changing_the_language()
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet: true);
            await app.Tap(app.TileOf("settings"));

            await app.Pick(1);
            // Cancel must leave both the stored setting and the running app language at EN, even
            // though a different item was picked first.
            await app.Tap(T("CommonCancelText"));

            app.PageIs<Views.Tablet.AnonymousPage>();
            Assert.Equal("EN", (await app.Db().Table<Setting>().FirstAsync(s => s.Key == "LanguageCode")).Value);
            Assert.Equal("EN", app.App.LanguageCode);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task About_shows_the_company_and_version_and_its_tiles_open_their_addresses(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);

            await app.Tap(app.TileOf("about"));

            AssertPage<Views.Phone.AboutPage, Views.Tablet.AboutPage>(app, tablet);
            var nl = Environment.NewLine;
            // The company lines are grouped with Environment.NewLine into one two-line block and
            // one three-line block. The version label is followed by a space and 4.1.
            Assert.Equal(new[]
            {
                "« " + T("AboutHeaderTitle"), T("AboutCompanyIntroductionText"), T("AboutCompanyNameText"),
                T("AboutCompanyStreetText") + nl + T("AboutCompanyCityText"),
                T("AboutCompanyTINText") + nl + T("AboutCompanyREGONText") + nl + T("AboutCompanyKRSText"),
                T("AboutVersionText") + " 4.1",
                T("AboutTileProductTitle"), T("AboutTileCompanyTitle"), T("AboutPrivacyPolicy")
            }, app.Texts);

            await app.Tap(T("AboutTileProductTitle"));
            await app.Tap(T("AboutTileCompanyTitle"));
            await app.Tap(T("AboutPrivacyPolicy"));

            // All three tiles open web addresses, so every expected intent is a view action,
            // compared in tap order.
            Assert.Equal(new[]
            {
                (Intent.ActionView, "http://product.example/"),
                (Intent.ActionView, "http://company.example/"),
                (Intent.ActionView, "http://product.example/privacy-policy.html")
            }, app.Launch.StartedIntents.Select(i => (i.Action, i.Data.ToString())));
            app.AssertNoErrors();
        }
    }
}
