/*
 * One catalog entry from the API, read from snake_case keys; name, description and minimum price
 * arrive as TranslationDTO objects, whereas the image URL and website address are plain strings.
 */
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class CatalogItemDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public TranslationDTO Name { get; set; }

        [JsonProperty("description")]
        public TranslationDTO Description { get; set; }

        [JsonProperty("minimum_price")]
        public TranslationDTO MinimumPrice { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("website_address")]
        public string WebsiteAddress { get; set; }       
    }
}
