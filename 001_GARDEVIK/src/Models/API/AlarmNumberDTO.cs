/*
 * Maps one alarm number from the JSON API: a translated name, a phone number string and an icon
 * string.
 */
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class AlarmNumberDTO
    {
        [JsonProperty("name")]
        public TranslationDTO Name { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }
    }
}
