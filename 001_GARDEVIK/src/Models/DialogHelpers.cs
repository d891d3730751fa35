using System.Threading.Tasks;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Alerts shown on a page.
    /// </summary>
    public class DialogHelpers
    {
        /// <summary>
        /// Shows a message with a single OK button and completes when it is closed.
        /// </summary>
        public static async Task ShowWithOK(string title, string message, Page page)
        {
            await page.DisplayAlert(title, message, TranslationsHelper.GetString("CommonOKText"));
        }

        /// <summary>
        /// Asks whether to close the app; the app only closes if the dialog confirms it.
        /// </summary>
        public static async Task ShowCloseApplication(Page page)
        {
            bool close = await page.DisplayAlert(TranslationsHelper.GetString("CloseApplicationTitle"),
                TranslationsHelper.GetString("CloseApplicationText"),
                TranslationsHelper.GetString("CommonYesText"),
                TranslationsHelper.GetString("CommonNoText"));

            if (close)
            {
                DependencyService.Get<IExitable>().Exit();
            }
        }
    }
}
