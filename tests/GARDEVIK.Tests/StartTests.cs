/*
 * Starts the app through AppSession.Start with no operator server and checks what the Android
 * entry point sets up. It covers the idiom-specific initialization page, a full-screen window, and
 * layout sizes derived from the screen. It also covers the no-connection alert and how answering
 * it ends the activity, and the orientation lock applied on rotation. The last test checks that
 * the DependencyService interfaces resolve to platform services fed by the session's locale,
 * location, files folder and Android id.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;
using Xunit;

namespace GARDEVIK.Tests
{
    /// <summary>
    /// MainActivity starts the app on the Android stand-in.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public async Task A_phone_shows_the_phone_initialization_page_sized_to_its_screen()
        {
            using var app = await AppSession.Start();

            app.PageIs<Views.Phone.InitializationPage>();
            Assert.Equal(TargetIdiom.Phone, Device.Idiom);
            Assert.True(app.Activity.Window.Flags.HasFlag(WindowManagerFlags.Fullscreen), "status bar shown");
            // On a phone, 40 comes off the width while the height stays 640, so RowHeight works
            // out to (360 - 40 - 60) / 4 = 65.
            Assert.Equal(360 - 40, app.App.Width);
            Assert.Equal(640, app.App.Height);
            Assert.Equal((360 - 40 - 60) / 4.0, app.App.RowHeight);
            app.AssertNoErrors();
        }

        [Fact]
        public async Task A_tablet_shows_the_tablet_initialization_page_sized_to_its_screen()
        {
            using var app = await AppSession.Start(tablet: true);

            app.PageIs<Views.Tablet.InitializationPage>();
            Assert.Equal(TargetIdiom.Tablet, Device.Idiom);
            Assert.True(app.Activity.Window.Flags.HasFlag(WindowManagerFlags.Fullscreen), "status bar shown");
            // On a tablet, 40 comes off the height instead: 800 - 40 = 760. RowHeight is then (760
            // - 60) / 4 = 175, and TabletCategoryTileHeight is (800 - 160) / 2 = 320.
            Assert.Equal(1280, app.App.Width);
            Assert.Equal(800 - 40, app.App.Height);
            Assert.Equal((800 - 40 - 60) / 4.0, app.App.RowHeight);
            Assert.Equal((800 - 160) / 2.0, app.App.TabletCategoryTileHeight);
            app.AssertNoErrors();
        }

        [Fact]
        public async Task Without_a_server_the_no_internet_alert_shows_and_answering_it_ends_the_app()
        {
            using var app = await AppSession.Start();

            // With nothing to connect to, the alert must be the no-connection one with a single OK
            // button, and the app must not have finished before the alert is answered.
            Assert.Equal(TranslationsHelper.GetString("NoInternetConnectionTitle"), app.Alert.Title);
            Assert.Equal(TranslationsHelper.GetString("NoInternetConnectionContent"), app.Alert.Message);
            Assert.Equal(new[] { TranslationsHelper.GetString("CommonOKText") }, app.Alert.Buttons);
            Assert.False(app.Finished);

            await app.Answer(TranslationsHelper.GetString("CommonOKText"));

            // Answering must both mark the activity as finishing and report the session as
            // finished.
            Assert.True(app.Activity.IsFinishing);
            Assert.True(app.Finished);
            app.AssertNoErrors();
        }

        [Theory]
        [InlineData(false, ScreenOrientation.Portrait)]
        [InlineData(true, ScreenOrientation.Landscape)]
        public async Task A_rotation_locks_the_orientation_by_idiom(bool tablet, ScreenOrientation locked)
        {
            using var app = await AppSession.Start(tablet);
            // The screen size before any rotation is the reference for both later checks.
            var size = app.Launch.ScreenSize;

            await app.Rotate();

            // Phones lock to portrait and tablets to landscape, as the InlineData pairs state.
            Assert.Equal(locked, app.Activity.RequestedOrientation);
            Assert.Equal(size, app.Launch.ScreenSize);   // turned back to the locked orientation
            await app.Rotate();
            Assert.Equal(size, app.Launch.ScreenSize);   // locked: the screen no longer follows the device
            app.AssertNoErrors();
        }

        [Fact]
        public async Task The_head_serves_the_shared_code_through_the_android_api()
        {
            // A Polish locale and a fixed location give each platform service known inputs to
            // check against.
            using var app = await AppSession.Start(locale: "pl-PL", location: new[] { 54.35, 18.65 });

            Assert.Equal("PL", DependencyService.Get<ILanguageable>().GetCode());
            // The local folder path is the files folder with a trailing slash appended.
            Assert.Equal(app.FilesDir + "/", DependencyService.Get<ITraceable>().GetLocalFolderPath());
            // The placeholder image must be readable as a non-empty stream.
            using (var stream = DependencyService.Get<IStreamable>().GetStream("Placeholder.jpg"))
                Assert.True(stream.Length > 0);
            Assert.Equal(app.Launch.AndroidId, DependencyService.Get<IIdentifyable>().GetIdentifier());
            Assert.Equal(54.35, (await DependencyService.Get<ILocalizable>().GetUserPosition()).Value.Latitude);

            // Call and SendEmail each record one started intent, so the dial intent is at index 0
            // and the mail intent at index 1. The mail intent carries its subject and body as
            // string extras.
            DependencyService.Get<ICallable>().Call("+48581234567", "Office");
            await DependencyService.Get<IEmailable>().SendEmail("Tour", "Hello", "office@example.org", "Office");

            var dial = app.Launch.StartedIntents[0];
            Assert.Equal((Intent.ActionDial, "tel:+48581234567"), (dial.Action, dial.Data.ToString()));
            var mail = app.Launch.StartedIntents[1];
            Assert.Equal((Intent.ActionSendto, "mailto:office@example.org", "Tour", "Hello"),
                (mail.Action, mail.Data.ToString(), mail.GetStringExtra(Intent.ExtraSubject), mail.GetStringExtra(Intent.ExtraText)));
        }
    }
}
