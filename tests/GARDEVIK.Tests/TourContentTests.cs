/*
 * Checks the pages of a downloaded tour on phone and tablet. Each test gets a private copy of the
 * sample data through OperatorData and may rewrite TOUR1.json with EditTour before the first
 * start. It then starts the app with the tour downloaded and walks from a Dashboard tile to the
 * page under test. PageNamed builds the expected type name from Device.Idiom, so one assertion
 * covers both layouts. Expectations mix literal tour texts with translated strings formatted
 * through T, and dial intents and alerts are read back from the session.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using GARDEVIK.Models;
using GARDEVIK.Views.Controls;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// The pages of a downloaded tour (programme, maps and trails, notes, attractions, alarm numbers), opened
    /// from the Dashboard after TOUR1 was downloaded from the server stand-in.
    /// </summary>
    public class TourContentTests
    {
        /// <summary>
        /// Unlike the plain lookup in the operator page tests, this applies string.Format with the
        /// given arguments. For example, T("DayFormat", 3) fills 3 into the day heading, and nested
        /// calls build texts such as a trail length inside MapTrailLength.
        /// </summary>
        static string T(string key, params object[] args) => string.Format(TranslationsHelper.GetString(key), args);

        /// <summary>Changes the sample TOUR1 before the app downloads it.</summary>
        static void EditTour(OperatorData data, Action<JObject> edit)
        {
            // Parses, edits and rewrites the JSON file in the per-test data folder that
            // OperatorData copied. The bundled SampleData files therefore stay unchanged for other
            // tests.
            var tour = JObject.Parse(File.ReadAllText(data.PathOf("tours/TOUR1.json")));
            edit(tour);
            File.WriteAllText(data.PathOf("tours/TOUR1.json"), tour.ToString());
        }

        /// <summary>Asserts that the page shown is the phone or tablet page (as the device) of this name.</summary>
        static void PageNamed(AppSession app, string name) => Assert.Equal($"GARDEVIK.Views.{Device.Idiom}.{name}", app.Page.GetType().FullName);

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task The_programme_lists_the_days_that_have_items_and_a_day_shows_its_items(bool tablet)
        {
            using var data = OperatorData.Sample();
            // After removing the second element of days, the headings read day 1 and day 3, not
            // day 1 and day 2.
            EditTour(data, tour => tour["days"][1].Remove());   // day 2 has no items
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("program"));

            PageNamed(app, "ProgramDaysPage");
            // Each day row is its heading followed by the titles of its items, joined with a comma
            // and a space.
            Assert.Equal(new[] { "« " + T("ProgramHeaderTitle"), T("DayFormat", 1), "Arrival and check-in, Walk through the Main Town",
                T("DayFormat", 3), "Oliwa cathedral organ concert, Departure" }, app.Texts);

            await app.Tap(T("DayFormat", 3));

            PageNamed(app, "ProgramDayPage");
            // The day page uses the formatted day as its header and lists each item title on a
            // line of its own.
            Assert.Equal(new[] { "« " + T("DayFormat", 3), "Oliwa cathedral organ concert", "Departure" }, app.Texts);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_tour_without_program_items_shows_the_no_program_text(bool tablet)
        {
            using var data = OperatorData.Sample();
            // With the whole days key removed, the page holds only the no-items text under its
            // header.
            EditTour(data, tour => tour.Remove("days"));
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("program"));

            PageNamed(app, "ProgramDaysPage");
            Assert.Equal(new[] { "« " + T("ProgramHeaderTitle"), T("ProgramDaysNoItems") }, app.Texts);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Maps_list_the_days_with_trails_and_a_day_its_trails_with_their_lengths(bool tablet)
        {
            using var data = OperatorData.Sample();
            // Adds a second day-1 trail with a length of 999 next to the sample Royal Route.
            EditTour(data, tour => ((JArray)tour["basic_trails"]).Add(JObject.Parse(
                "{'id': 103, 'day_number': 1, 'name': {'en': 'Old Town loop', 'pl': 'Petla Starego Miasta'}, 'length': 999}")));
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("maps"));

            PageNamed(app, "MapDaysPage");
            // Day 1 names both trails in the order they are stored.
            Assert.Equal(new[] { "« " + T("MapsHeaderTitle"), T("DayFormat", 1), "Royal Route, Old Town loop", T("DayFormat", 2), "Sopot seaside" },
                app.Texts);   // day 3 has no trails

            await app.Tap(T("DayFormat", 1));

            PageNamed(app, "MapDayPage");
            // Royal Route's length is expected through the kilometres format as 1.2, while the
            // added 999 goes through the metres format. Both are wrapped in MapTrailLength.
            Assert.Equal(new[] { "« " + T("MapsHeaderTitle"), "Royal Route", T("MapTrailLength", T("CommonKilometersFormat", 1.2)),
                "Old Town loop", T("MapTrailLength", T("CommonMetersFormat", 999)) }, app.Texts);
            app.AssertNoErrors();
        }

        [Fact]
        public async Task In_Polish_trails_show_their_Polish_names_and_lengths_with_a_decimal_comma()
        {
            using var data = OperatorData.Sample();
            // Only the locale differs from the other map tests. The trail name comes from the pl
            // entry, and the decimal separator follows Polish formatting, which gives 2,6 rather
            // than 2.6.
            using var app = await data.StartWithTour("TOUR1", locale: "pl-PL");

            await app.Tap(app.TileOf("maps"));
            await app.Tap(T("DayFormat", 2));

            Assert.Equal(new[] { "« " + T("MapsHeaderTitle"), "Nadmorski Sopot", T("MapTrailLength", "2,6 km") }, app.Texts);
            app.AssertNoErrors();
        }

        /// <summary>
        /// The four cases are: phone and tablet with a position, a phone with no position, and a
        /// tablet with a position but location services off. locationOn defaults to true for the
        /// first three.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(true, true, false)]
        public async Task A_trail_map_shows_its_pins_its_route_and_the_user_and_a_tapped_pin_names_its_point(bool tablet, bool located, bool locationOn = true)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet, location: located ? new[] { 54.352, 18.646 } : null);
            app.Launch.LocationOn = locationOn;   // location services switched off: no user marker
            await app.Tap(app.TileOf("maps"));
            await app.Tap(T("DayFormat", 1));

            await app.Tap("Royal Route");

            PageNamed(app, "MapTrailPage");
            Assert.Equal(new[] { "« Royal Route" }, app.Texts);
            var map = app.Screen.FindAll<CustomizableMap>().Single();
            var pins = new[] { ("auto", "Upland Gate", 54.3501, 18.6476), ("auto", "Neptune's Fountain", 54.3486, 18.6532),
                ("auto", "Green Gate", 54.3482, 18.6566) };   // the points that are not line points
            // The user marker is expected only when a position was given and location services are
            // on. It comes after the trail pins, with an empty label.
            var user = located && locationOn ? new[] { ("MarkerUser.png", "", 54.352, 18.646) } : new (string, string, double, double)[0];
            // Coordinates are rounded to four decimals on the actual side so that tiny
            // floating-point differences do not break the sequence comparison.
            Assert.Equal(pins.Concat(user),
                map.CustomPins.Select(p => (p.Url, p.Pin.Label, Math.Round(p.Pin.Position.Latitude, 4), Math.Round(p.Pin.Position.Longitude, 4))));
            // The route line runs through all five points in order, including the three that also
            // carry pins.
            Assert.Equal(new[] { (54.3501, 18.6476), (54.3497, 18.6505), (54.3486, 18.6532), (54.3485, 18.6545), (54.3482, 18.6566) },
                map.TrailPoints.Select(p => (Math.Round(p.Latitude, 4), Math.Round(p.Longitude, 4))));

            // The pin's string id is parsed to an int and sent as an icon click on the screen
            // runner. The second pin is Neptune's Fountain, whose name becomes the alert message.
            await app.Screen.Run(() => map.SendMapIconClicked(int.Parse(map.CustomPins[1].Id)));

            Assert.Equal((T("MapClickedLocation"), "Neptune's Fountain"), (app.Alert.Title, app.Alert.Message));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_tapped_pin_without_a_name_shows_the_no_data_text(bool tablet)
        {
            using var data = OperatorData.Sample();
            EditTour(data, tour => ((JObject)tour["basic_trails"][0]["points"][2]["name"]).Remove("en"));   // Neptune's Fountain, Polish only
            using var app = await data.StartWithTour("TOUR1", tablet);
            await app.Tap(app.TileOf("maps"));
            await app.Tap(T("DayFormat", 1));
            await app.Tap("Royal Route");
            var map = app.Screen.FindAll<CustomizableMap>().Single();

            await app.Screen.Run(() => map.SendMapIconClicked(int.Parse(map.CustomPins[1].Id)));

            // With only a Polish name left, the English app shows the no-data text rather than
            // falling back to the Polish name.
            Assert.Equal((T("MapClickedLocation"), T("MapClickedLocationNoData")), (app.Alert.Title, app.Alert.Message));
            // The first alert is answered before the next click, so the following check reads the
            // new alert.
            await app.Answer(T("CommonOKText"));
            await app.Screen.Run(() => map.SendMapIconClicked(0));   // an id that is no stored point
            Assert.Equal((T("MapClickedLocation"), T("MapClickedLocationNoData")), (app.Alert.Title, app.Alert.Message));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Notes_list_their_sections_and_a_note_shows_a_slide_per_section_with_its_image_and_full_text(bool tablet)
        {
            using var data = OperatorData.Sample();
            EditTour(data, tour => ((JObject)tour["notes"][0]["sections"][1]).Remove("image_url"));   // Luggage has no image
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("notes"));

            PageNamed(app, "NotesPage");
            // The list shows each note title followed by its section titles joined with a comma;
            // the second note has a single section.
            Assert.Equal(new[] { "« " + T("NotesHeaderTitle"), "Before you travel", "Documents, Luggage", "Meeting points", "Hotel" }, app.Texts);

            await app.Tap("Before you travel");

            PageNamed(app, "NotePage");
            // The note page puts each section's title before its full text, in section order.
            Assert.Equal(new[] { "« Before you travel", "Documents", "Take an ID card or a passport.",
                "Luggage", "One suitcase and one small bag per person." }, app.Texts);
            var images = app.Screen.FindAll<CustomizableImage>();
            // The section without image_url gets PlaceholderHelpers.PLACEHOLDER as its ClassId,
            // while the other section's image is a file source pointing at its saved copy in the
            // files folder.
            Assert.Equal(new[] { "section1.png", PlaceholderHelpers.PLACEHOLDER }, images.Select(i => i.ClassId));
            Assert.Equal(Path.Combine(app.FilesDir, "section1.png"), ((FileImageSource)images[0].Source).File);
            Assert.True(File.Exists(Path.Combine(app.FilesDir, "section1.png")));
            Assert.IsType<StreamImageSource>(images[1].Source);   // the bundled placeholder

            // Tapping a section's text opens an alert titled with that section's name and showing
            // its full text.
            await app.Tap("One suitcase and one small bag per person.");

            Assert.Equal(("Luggage", "One suitcase and one small bag per person."), (app.Alert.Title, app.Alert.Message));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Attractions_show_a_slide_per_attraction_with_day_price_image_and_description(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("attractions"));

            PageNamed(app, "AttractionsPage");
            // Each attraction shows its name, then its formatted day and price joined by " / ",
            // then its description.
            Assert.Equal(new[] { "« " + T("AttractionsHeaderTitle"),
                "St. Mary's Church tower", T("DayFormat", 1) + " / " + T("AttractionsPriceFormat", "16 PLN"), "409 steps to a view over the old town.",
                "Sopot pier", T("DayFormat", 2) + " / " + T("AttractionsPriceFormat", "12 PLN"), "The longest wooden pier in Europe." }, app.Texts);
            var images = app.Screen.FindAll<CustomizableImage>();
            Assert.Equal(new[] { "attraction1.png", "attraction2.png" }, images.Select(i => i.ClassId));
            // The images must be file sources inside the app's files folder, in attraction order.
            Assert.Equal(new[] { "attraction1.png", "attraction2.png" }.Select(f => Path.Combine(app.FilesDir, f)),
                images.Select(i => ((FileImageSource)i.Source).File));   // the downloaded files

            await app.Tap("The longest wooden pier in Europe.");

            Assert.Equal(("Sopot pier", "The longest wooden pier in Europe."), (app.Alert.Title, app.Alert.Message));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Alarm_numbers_show_a_row_per_number_and_a_tap_dials_it(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet);

            await app.Tap(app.TileOf("alarm-numbers"));

            PageNamed(app, "AlarmNumbersPage");
            Assert.Equal(new[] { "« " + T("AlarmNumbersHeaderTitle"), "Emergency", "112", "Tour guide", "+48 500 000 001" }, app.Texts);

            // Tapping the label text alone is enough to dial, and exactly one intent must be
            // started.
            await app.Tap("Tour guide");

            Assert.Equal(new[] { (Intent.ActionDial, "tel:+48 500 000 001") }, app.Launch.StartedIntents.Select(i => (i.Action, i.Data.ToString())));
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Header_and_hardware_back_return_to_the_page_before(bool tablet)
        {
            using var data = OperatorData.Sample();
            using var app = await data.StartWithTour("TOUR1", tablet);
            await app.Tap(app.TileOf("maps"));
            await app.Tap(T("DayFormat", 1));
            await app.Tap("Royal Route");

            // The header back goes from the trail map to its day page.
            await app.Tap("« Royal Route");
            PageNamed(app, "MapDayPage");
            await app.Tap("Royal Route");   // the trail opens again with its map drawn once
            // No position is given in this test, so the three trail pins are the full set; a count
            // of six would mean the pins were added a second time.
            Assert.Equal(3, app.Screen.FindAll<CustomizableMap>().Single().CustomPins.Count);
            // The hardware back then walks the same stack: first back to the day page, then back
            // to the days list.
            await app.Back();
            PageNamed(app, "MapDayPage");
            await app.Back();
            PageNamed(app, "MapDaysPage");
            // The header back from the days list returns to the dashboard, and opening maps again
            // must land on the days list.
            await app.Tap("« " + T("MapsHeaderTitle"));
            PageNamed(app, "DashboardPage");
            await app.Tap(app.TileOf("maps"));
            PageNamed(app, "MapDaysPage");
            app.AssertNoErrors();
        }
    }
}
