using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Calls to the tour operator's server. Both methods return null when nothing could be had, so
    /// callers treat null as "no internet".
    /// </summary>
    public class APIHelpers
    {
        /// <summary>
        /// GETs Configuration.SERVER_ADDRESS + relativeUrl and reads the JSON answer as T.
        /// </summary>
        public static async Task<T> Get<T>(string relativeUrl) where T : class
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string json = await client.GetStringAsync(Configuration.SERVER_ADDRESS + relativeUrl);
                    return JsonConvert.DeserializeObject<T>(json);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the file at url into the app's local folder under the url's file name and returns
        /// that name.
        /// </summary>
        public static async Task<string> Download(HttpClient client, string url)
        {
            try
            {
                string fileName = Path.GetFileName(new Uri(url).LocalPath);
                byte[] data = await client.GetByteArrayAsync(url);
                File.WriteAllBytes(Path.Combine(DependencyService.Get<ITraceable>().GetLocalFolderPath(), fileName), data);
                return fileName;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
