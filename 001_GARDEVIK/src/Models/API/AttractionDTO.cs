/*
 * Deserialization target for one attraction in the API JSON, read from snake_case keys; name,
 * description and price arrive as TranslationDTO objects, and day_number ties the attraction to a
 * tour day.
 */
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class AttractionDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("day_number")]
        public int DayNumber { get; set; }

        [JsonProperty("name")]
        public TranslationDTO Name { get; set; }

        [JsonProperty("description")]
        public TranslationDTO Description { get; set; }

        [JsonProperty("price")]
        public TranslationDTO Price { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }
    }
}
