/*
 * Xunit tests that drive the Xamarin.Forms app through an AppSession started on sample operator
 * data, with most cases run for both phone and tablet views. Each test taps tiles, scans codes and
 * answers alerts, then checks the shown page, the alert texts, the app's SQLite database and the
 * files the server side wrote or served. The static helpers resolve page types by name, compare
 * the home tiles with the embedded configuration, read image streams and parse the messages tile
 * caption. Requests records the URLs of outgoing HttpClient requests through .NET diagnostic
 * listeners while it is alive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.ViewModels;
using Newtonsoft.Json.Linq;
using SQLite;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// Home tiles, scanning a tour code, downloading the tour, the messages badge.
    /// </summary>
    public class TourDownloadTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task The_home_pages_show_the_configured_tiles_in_order_and_back_asks_to_close_the_app(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);

            Assert.IsType(View(tablet, "AnonymousPage"), app.Page);
            AssertTiles(app, tablet, "anonymous", "DashboardLogInTitle");
            // Only stream-based images are checked; loading one twice and comparing the bytes
            // shows that each call to the source yields a fresh, complete stream rather than one
            // that a first load has already consumed.
            foreach (var image in app.Screen.FindAll<Image>().Where(i => i.Source is StreamImageSource))
                Assert.Equal(await Load(image.Source), await Load(image.Source));   // each load reads the picture again
            // Back on the home page raises the close alert, and answering No must leave the app
            // running.
            await app.Back();
            AssertCloseAlert(app);
            await app.Answer(TranslationsHelper.GetString("CommonNoText"));
            Assert.False(app.Finished);

            // Scanning TOUR1 from the guest tile moves the app to the dashboard, whose tiles use
            // the "guests" order and the new-tour title for the guest tile.
            await app.Tap(app.TileOf("use-as-guest"));
            await app.Scan("TOUR1");

            Assert.IsType(View(tablet, "DashboardPage"), app.Page);
            AssertTiles(app, tablet, "guests", "DashboardNewTourTitle");
            await app.Back();
            AssertCloseAlert(app);
            // Answering Yes to the same alert on the dashboard ends the app.
            await app.Answer(TranslationsHelper.GetString("CommonYesText"));
            Assert.True(app.Finished);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_tile_opens_its_page_and_taps_are_ignored_until_the_page_has_appeared(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);
            var about = app.TileOf("about");
            bool? enabledWhilePushing = null;
            var pushes = 0;
            // The handler runs on every modal push; on the first one it records whether navigation
            // is enabled and fires the tile command again, as a second tap would.
            app.App.ModalPushing += (s, e) =>
            {
                if (pushes++ == 0)
                {
                    enabledWhilePushing = NavigationHelpers.IsEnabled();
                    ((TileViewModel)about.BindingContext).Command.Execute(null);   // a second tap while the push runs
                }
            };

            await app.Tap(about);

            Assert.IsType(View(tablet, "AboutPage"), app.Page);
            Assert.False(enabledWhilePushing);
            // A single push proves that the second tap made during the first push was ignored, and
            // the recorded false shows navigation was disabled while the push ran.
            Assert.Equal(1, pushes);
            Assert.True(NavigationHelpers.IsEnabled());
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_scanned_code_downloads_the_tour_and_opens_the_dashboard(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartAccepted(tablet);
            var home = app.Page;
            await app.Tap(app.TileOf("use-as-guest"));
            Assert.IsType(View(tablet, "ScanCodePage"), app.Page);
            // Tapping the header title closes the scan page and returns to the same home page
            // instance.
            await app.Tap(TranslationsHelper.GetString("ScanCodeHeaderTitle"));
            Assert.Same(home, app.Page);
            await app.Tap(app.TileOf("use-as-guest"));
            var pushed = new List<Type>();
            var progress = new List<string>();
            // Subscribing inside ModalPushing attaches the progress listener as soon as the update
            // page is pushed, so no ProgressMessage change made during the download is missed.
            app.App.ModalPushing += (s, e) =>
            {
                pushed.Add(e.Modal.GetType());
                if (e.Modal.BindingContext is UpdateViewModel update)
                    update.PropertyChanged += (o, a) => { if (a.PropertyName == "ProgressMessage") progress.Add(update.ProgressMessage); };
            };

            await app.Scan("TOUR1");

            // Exactly two pages are pushed, the update page first and then the dashboard.
            Assert.Equal(new[] { View(tablet, "UpdatePage"), View(tablet, "DashboardPage") }, pushed);
            // The progress texts must follow these six steps in order, each one the translation of
            // "UpdateProgress" plus the step name.
            Assert.Equal(new[] { "Initial", "Program", "Trails", "Attractions", "Notes", "AlarmNumbers" }.Select(p => TranslationsHelper.GetString("UpdateProgress" + p)), progress);
            Assert.IsType(View(tablet, "DashboardPage"), app.Page);
            // After registration the server's device list for TOUR1 holds exactly one line, this
            // session's AndroidId.
            Assert.Equal(new[] { app.Launch.AndroidId }, File.ReadAllLines(data.PathOf("devices/TOUR1.txt")));
            var json = JObject.Parse(File.ReadAllText(data.PathOf("tours/TOUR1.json")));
            var db = app.Db();
            var tour = Assert.Single(await db.Table<Tour>().ToListAsync());
            Assert.Equal(("TOUR1", "gdansk-sopot", 3, true), (tour.AccessCode, tour.Key, tour.DaysCount, tour.IsDownloaded));
            Assert.Equal((string)json["name"]["en"], await LanguageHelpers.GetTranslationAsync(db, tour.NameTranslationId, "EN"));
            // Each row count is compared with the matching array in the served tour JSON; wildcard
            // paths count nested items across all parents, so notes[*].sections[*] counts every
            // section of every note.
            Assert.Equal(json.SelectTokens("days[*].program_items[*]").Count(), await db.Table<ProgramItem>().CountAsync());
            Assert.Equal(json.SelectTokens("basic_trails[*]").Count(), await db.Table<BasicTrail>().CountAsync());
            Assert.Equal(json.SelectTokens("basic_trails[*].points[*]").Count(), await db.Table<BasicTrailPoint>().CountAsync());
            Assert.Equal(json.SelectTokens("attractions[*]").Count(), await db.Table<Attraction>().CountAsync());
            Assert.Equal(json.SelectTokens("notes[*]").Count(), await db.Table<Note>().CountAsync());
            Assert.Equal(json.SelectTokens("notes[*].sections[*]").Count(), await db.Table<NoteSection>().CountAsync());
            Assert.Equal(json.SelectTokens("alarm_numbers[*]").Count(), await db.Table<AlarmNumber>().CountAsync());
            var images = new[] { tour.ImageName }
                .Concat((await db.Table<Attraction>().ToListAsync()).Select(a => a.ImageName))
                .Concat((await db.Table<NoteSection>().ToListAsync()).Select(s => s.ImageName));
            // The recursive $..image_url query gathers every image URL in the tour JSON; both
            // sides are sorted, so the stored image names must equal those values as a multiset,
            // whatever their order.
            Assert.Equal(json.SelectTokens("$..image_url").Select(u => (string)u).OrderBy(n => n), images.OrderBy(n => n));
            // Each image saved in the app's files directory must be byte-identical to the served
            // file of the same name.
            foreach (var image in images)
                Assert.Equal(File.ReadAllBytes(data.PathOf("images/" + image)), File.ReadAllBytes(Path.Combine(app.FilesDir, image)));
            app.AssertNoErrors();
        }

        /// <summary>
        /// The cases cover an unknown code, TOUR2 with a full device list, OLD1, TOUR1 under an
        /// inactive operator and an unreachable server; the last two rows start with TOUR1 already
        /// stored.
        /// </summary>
        [Theory]
        [InlineData("WRONG", "UpdateTourErrorTitle", "UpdateTourIncorrectCode", false)]
        [InlineData("WRONG", "UpdateTourErrorTitle", "UpdateTourIncorrectCode", true)]
        [InlineData("TOUR2", "UpdateTourErrorTitle", "UpdateTourDevicesLimitReached", false)]
        [InlineData("OLD1", "UpdateTourErrorTitle", "UpdateTourInactiveTour", true)]
        [InlineData("TOUR1", "UpdateTourErrorTitle", "UpdateTourInactiveOperator", false)]
        [InlineData("TOUR1", "NoInternetConnectionTitle", "NoInternetConnectionContent", true)]
        [InlineData("WRONG", "UpdateTourErrorTitle", "UpdateTourIncorrectCode", false, true)]
        [InlineData("TOUR1", "NoInternetConnectionTitle", "NoInternetConnectionContent", true, true)]
        public async Task A_code_the_server_refuses_or_cannot_answer_shows_its_alert_and_the_scan_page_again(string code, string title, string message, bool tablet, bool tourStored = false)
        {
            using var data = OperatorData.Sample();
            using var app = tourStored ? await data.StartWithTour("TOUR1", tablet) : await data.StartAccepted(tablet);
            // The TOUR2 device file is written in every case, but only the rows that scan TOUR2
            // read it.
            Directory.CreateDirectory(data.PathOf("devices"));
            File.WriteAllLines(data.PathOf("devices/TOUR2.txt"), new[] { "device-1", "device-2", "device-3" });
            // For the inactive-operator case, operator 2's JSON is rewritten with "active" set to
            // false before the scan.
            if (message == "UpdateTourInactiveOperator")
            {
                var operatorData = JObject.Parse(File.ReadAllText(data.PathOf("operators/2.json")));
                operatorData["active"] = false;
                File.WriteAllText(data.PathOf("operators/2.json"), operatorData.ToString());
            }
            // Disposing the server before the scan means the app's requests get no answer.
            if (message == "NoInternetConnectionContent")
                data.Server.Dispose();
            await app.Tap(app.TileOf("use-as-guest"));

            await app.Scan(code);

            // The alert offers only an OK button; once it is answered, the scan page must be shown
            // again with the scanner analyzing.
            Assert.Equal((TranslationsHelper.GetString(title), TranslationsHelper.GetString(message)), (app.Alert.Title, app.Alert.Message));
            Assert.Equal(new[] { TranslationsHelper.GetString("CommonOKText") }, app.Alert.Buttons);
            await app.Answer(TranslationsHelper.GetString("CommonOKText"));
            Assert.IsType(View(tablet, "ScanCodePage"), app.Page);
            Assert.True(app.Screen.FindAll<ZXingScannerView>().Single().IsAnalyzing);
            // Without a stored tour, a failed scan must leave the Tour table empty.
            Assert.Equal(tourStored ? 1 : 0, await app.Db().Table<Tour>().CountAsync());   // a stored tour is kept
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task The_messages_tile_shows_the_unread_messages_of_the_tour_and_stores_each_once(bool tablet)
        {
            using var data = OperatorData.Sample();
            // Requests is created before the app starts, so it also records any request made
            // during startup.
            using var requests = new Requests();
            using var app = await data.StartAccepted(tablet);
            // Before a tour is downloaded, no messages URL has been requested and the home view
            // model counts zero messages.
            Assert.DoesNotContain(requests.Urls, u => u.Contains("messages"));
            Assert.Equal(0, ((AnonymousViewModel)app.Page.BindingContext).MessagesCount);

            await app.Tap(app.TileOf("use-as-guest"));
            await app.Scan("TOUR1");

            // The messages request carries the tour code, tid=2 and this device's AndroidId as
            // did.
            Assert.Contains($"{data.Address}messages?code=TOUR1&tid=2&did={app.Launch.AndroidId}", requests.Urls);
            Assert.Equal(2, await MessagesCount(app));

            var tourFile = data.PathOf("tours/TOUR1.json");
            // Appending a message to the served tour file makes the next fetch return three
            // messages instead of two.
            var tour = JObject.Parse(File.ReadAllText(tourFile));
            ((JArray)tour["messages"]).Add(JObject.Parse("{'subject': {'en': 'Rain'}, 'text': {'en': 'Take an umbrella.'}, 'sent_at': '2026-08-16T07:00:00'}"));
            File.WriteAllText(tourFile, tour.ToString());
            await app.Screen.Run(() => Timer.Instance.Action());   // the 15 s timer ticks
            Assert.Equal(3, await MessagesCount(app));

            // One stored message is marked read directly in the database; opening About and going
            // back makes the dashboard appear again, and the tile then shows 2 unread while the
            // table still has 3 rows, so no fetch stored a message twice.
            var db = app.Db();
            var read = await db.Table<Message>().FirstAsync();
            read.IsRead = true;
            await db.UpdateAsync(read);
            await app.Tap(app.TileOf("about"));
            await app.Back();                                       // the dashboard appears again
            Assert.IsType(View(tablet, "DashboardPage"), app.Page);
            Assert.Equal(2, await MessagesCount(app));
            Assert.Equal(3, await db.Table<Message>().CountAsync());
            app.AssertNoErrors();
        }

        /// <summary>Reads an image source's picture as an image view loads it.</summary>
        static async Task<byte[]> Load(ImageSource source)
        {
            // The source's stream factory is called with no cancellation, and each call opens a
            // new stream.
            using var stream = await ((StreamImageSource)source).Stream(System.Threading.CancellationToken.None);
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            return memory.ToArray();
        }

        /// <summary>The phone or tablet page type with this name.</summary>
        static Type View(bool tablet, string page) =>
            typeof(App).Assembly.GetType($"GARDEVIK.Views.{(tablet ? "Tablet" : "Phone")}.{page}", true);


        /// <summary>
        /// The home page shows the tiles of Assets/Configuration.json with a non-zero order for this idiom and kind
        /// ("anonymous" or "guests"), in that order, each with its title.
        /// </summary>
        static void AssertTiles(AppSession app, bool tablet, string kind, string guestTitle)
        {
            // For example, a tablet with kind "anonymous" reads the key "tablet_order_anonymous".
            var order = (tablet ? "tablet_order_" : "phone_order_") + kind;
            using var reader = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("GARDEVIK.Assets.Configuration.json"));
            // Tiles whose order is 0 are left out; the rest are sorted ascending by their order
            // value.
            var keys = JObject.Parse(reader.ReadToEnd())["tiles"].Where(t => (int)t[order] != 0).OrderBy(t => (int)t[order]).Select(t => (string)t["key"]).ToList();
            // The keys are compared with the TileViewModel of every tappable on screen, so any
            // tappable that is not a tile adds a null and fails the comparison.
            Assert.Equal(keys, app.Screen.Tappables.Select(t => (t.BindingContext as TileViewModel)?.Key));
            // Titles are derived from the keys: "messages" becomes "DashboardMessagesTitle" and
            // each dash-separated word is capitalized, while "use-as-guest" takes the title passed
            // in for this kind of page.
            var titles = keys.Select(k => TranslationsHelper.GetString(k == "use-as-guest" ? guestTitle
                : "Dashboard" + string.Concat(k.Split('-').Select(w => char.ToUpper(w[0]) + w.Substring(1))) + "Title"));
            // Texts that parse as integers, such as counts, are skipped, so only the titles are
            // compared in order.
            Assert.Equal(titles, app.Texts.Where(t => !int.TryParse(t, out _)));
        }

        static void AssertCloseAlert(AppSession app)
        {
            // The close alert must show the close title and text with Yes before No.
            Assert.Equal((TranslationsHelper.GetString("CloseApplicationTitle"), TranslationsHelper.GetString("CloseApplicationText")), (app.Alert.Title, app.Alert.Message));
            Assert.Equal(new[] { TranslationsHelper.GetString("CommonYesText"), TranslationsHelper.GetString("CommonNoText") }, app.Alert.Buttons);
        }

        /// <summary>The count the messages tile shows (0 when it shows none).</summary>
        static async Task<int> MessagesCount(AppSession app)
        {
            // Waiting until the app is idle lets pending count updates reach the tile before its
            // caption is read.
            await app.WhenIdle();
            // The part between the first two apostrophes of the caption is split on " / ": "3 /
            // title" gives 3, and a part with only the title gives 0.
            var texts = app.Screen.Caption(app.TileOf("messages")).Split('\'')[1].Split(" / ");
            Assert.Equal(TranslationsHelper.GetString("DashboardMessagesTitle"), texts.Last());
            return texts.Length == 2 ? int.Parse(texts[0]) : 0;
        }

        /// <summary>The addresses the app's HttpClients ask for while this is alive (from .NET's HTTP diagnostic events).</summary>
        sealed class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            /// <summary>
            /// This list holds every subscription to dispose; it is locked because listener
            /// callbacks may come on other threads.
            /// </summary>
            readonly List<IDisposable> subscriptions = new List<IDisposable>();

            /// <summary>
            /// Subscribing to AllListeners calls OnNext(DiagnosticListener) for each listener that
            /// exists now and for each one created later.
            /// </summary>
            public Requests() => subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));

            public ConcurrentQueue<string> Urls { get; } = new ConcurrentQueue<string>();

            public void OnNext(DiagnosticListener listener)
            {
                // Only the HTTP handler's listener is subscribed to; events from every other
                // listener are never received.
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    lock (subscriptions)
                        subscriptions.Add(listener.Subscribe(this));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                // The Start event fires for each outgoing request, and its payload is read by
                // reflection, taking the Request property to get the request message and its URI.
                if (e.Key == "System.Net.Http.HttpRequestOut.Start" && e.Value.GetType().GetProperty("Request")?.GetValue(e.Value) is HttpRequestMessage request)
                    Urls.Enqueue(request.RequestUri.ToString());
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }

            /// <summary>
            /// Disposing every subscription, including the one on AllListeners, stops all further
            /// recording.
            /// </summary>
            public void Dispose()
            {
                lock (subscriptions)
                    subscriptions.ForEach(s => s.Dispose());
            }
        }
    }
}
