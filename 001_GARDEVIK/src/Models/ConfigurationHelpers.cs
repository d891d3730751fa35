using System.IO;
using System.Reflection;
using GARDEVIK.Models.API;
using Newtonsoft.Json;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Reads the main-menu tile configuration embedded in the assembly.
    /// </summary>
    public static class ConfigurationHelpers
    {
        /// <summary>
        /// Deserializes the embedded file on every call, so each caller gets its own tile objects;
        /// the home view models shift the tablet sizes of the tiles they get by 3.
        /// </summary>
        public static ConfigurationDTO Get()
        {
            var assembly = typeof(ConfigurationHelpers).GetTypeInfo().Assembly;
            using (var stream = new StreamReader(assembly.GetManifestResourceStream("GARDEVIK.Assets.Configuration.json")))
            {
                return JsonConvert.DeserializeObject<ConfigurationDTO>(stream.ReadToEnd());
            }
        }
    }
}
