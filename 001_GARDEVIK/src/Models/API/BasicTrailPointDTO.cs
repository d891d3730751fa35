/*
 * One trail point from the API JSON, with float coordinates, a translated name and the flag read
 * from "is_line_point".
 */
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class BasicTrailPointDTO
    {
        [JsonProperty("name")]
        public TranslationDTO Name { get; set; }

        [JsonProperty("latitude")]
        public float Latitude { get; set; }

        [JsonProperty("longitude")]
        public float Longitude { get; set; }

        [JsonProperty("is_line_point")]
        public bool IsLinePoint { get; set; }
    }
}
