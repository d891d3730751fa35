using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Modal page navigation and the app-wide flag that blocks taps while a navigation runs.
    /// </summary>
    public class NavigationHelpers
    {
        /// <summary>
        /// How long a page waits after loading before navigation is allowed again.
        /// </summary>
        private const int ENABLE_DELAY_MILLISECONDS = 300;

        public static bool IsEnabled()
        {
            return (Application.Current as App).IsReadyForNavigation;
        }

        public static void Disable()
        {
            (Application.Current as App).IsReadyForNavigation = false;
        }

        public static void Enable()
        {
            (Application.Current as App).IsReadyForNavigation = true;
        }

        /// <summary>
        /// Re-enables navigation after a delay once the page has finished loading.
        /// </summary>
        public static async void EnableDelay()
        {
            await Task.Delay(ENABLE_DELAY_MILLISECONDS);
            Enable();
        }

        /// <summary>
        /// Pages are pushed modally and without animation; MainPage is not a NavigationPage.
        /// </summary>
        public static async Task PushAsync(Page from, Page pageToPush)
        {
            await from.Navigation.PushModalAsync(pageToPush, false);
        }

        public static async Task PopAsync(Page page, bool animated)
        {
            await page.Navigation.PopModalAsync(animated);
        }

        /// <summary>
        /// Creates the phone or tablet page a tile key opens. The guid tells apart tiles that share
        /// a key; every such tile opens the same page.
        /// </summary>
        public static Page CreatePage(string key, string guid)
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;
            switch (key)
            {
                case "use-as-guest":
                    return isPhone ? (Page)new Views.Phone.ScanCodePage() : new Views.Tablet.ScanCodePage();
                case "catalog":
                    return isPhone ? (Page)new Views.Phone.CatalogPage() : new Views.Tablet.CatalogPage();
                case "program":
                    return isPhone ? (Page)new Views.Phone.ProgramDaysPage() : new Views.Tablet.ProgramDaysPage();
                case "maps":
                    return isPhone ? (Page)new Views.Phone.MapDaysPage() : new Views.Tablet.MapDaysPage();
                case "notes":
                    return isPhone ? (Page)new Views.Phone.NotesPage() : new Views.Tablet.NotesPage();
                case "attractions":
                    return isPhone ? (Page)new Views.Phone.AttractionsPage() : new Views.Tablet.AttractionsPage();
                case "alarm-numbers":
                    return isPhone ? (Page)new Views.Phone.AlarmNumbersPage() : new Views.Tablet.AlarmNumbersPage();
                case "messages":
                    return isPhone ? (Page)new Views.Phone.MessagesPage() : new Views.Tablet.MessagesPage();
                case "contact":
                    return isPhone ? (Page)new Views.Phone.ContactPage() : new Views.Tablet.ContactPage();
                case "settings":
                    return isPhone ? (Page)new Views.Phone.SettingsPage() : new Views.Tablet.SettingsPage();
                case "about":
                    return isPhone ? (Page)new Views.Phone.AboutPage() : new Views.Tablet.AboutPage();
                default:
                    throw new ArgumentException("No page for tile key " + key, nameof(key));
            }
        }
    }
}
