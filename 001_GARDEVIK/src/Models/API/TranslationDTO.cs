using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of data translation.
    /// </summary>
    public class TranslationDTO
    {
        /// <summary>
        /// Translation to German.
        /// </summary>
        [JsonProperty(PropertyName = "de", NullValueHandling = NullValueHandling.Ignore)]
        public string DE { get; set; }

        /// <summary>
        /// Translation to English.
        /// </summary>
        [JsonProperty(PropertyName = "en", NullValueHandling = NullValueHandling.Ignore)]
        public string EN { get; set; }

        /// <summary>
        /// Translation to Polish.
        /// </summary>
        [JsonProperty(PropertyName = "pl", NullValueHandling = NullValueHandling.Ignore)]
        public string PL { get; set; }

        /// <summary>
        /// Translation to Russian.
        /// </summary>
        [JsonProperty(PropertyName = "ru", NullValueHandling = NullValueHandling.Ignore)]
        public string RU { get; set; }

        /// <summary>
        /// Translation to Ukrainian.
        /// </summary>
        [JsonProperty(PropertyName = "ua", NullValueHandling = NullValueHandling.Ignore)]
        public string UA { get; set; }
    }
}
