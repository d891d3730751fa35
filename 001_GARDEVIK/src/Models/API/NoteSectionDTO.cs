using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of note section.
    /// </summary>
    public class NoteSectionDTO
    {
        /// <summary>
        /// Translated name of note section.
        /// </summary>
        [JsonProperty (PropertyName = "name")]
        public TranslationDTO Name { get; set; }

        /// <summary>
        /// Translated text of note section.
        /// </summary>
        [JsonProperty (PropertyName = "text")]
        public TranslationDTO Text { get; set; }

        /// <summary>
        /// URI to a picture shown in the note section.
        /// </summary>
        [JsonProperty (PropertyName = "image_url")]
        public string ImageUrl { get; set; }
    }
}
