using System;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Opens a URL in the device browser.
    /// </summary>
    public class WebsiteHelpers
    {
        public static void OpenWebsite(string url)
        {
            url = url.Trim();

            if (!(url.StartsWith("http://") || url.StartsWith("https://")))
            {
                url = $"http://{url}";
            }

            Device.OpenUri(new Uri(url));
        }
    }
}
