/*
 * Holds one trail as the API sends it: id, tour day, translated name, integer length and the list
 * of points, which Newtonsoft fills in the order of the "points" array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class BasicTrailDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("day_number")]
        public int DayNumber { get; set; }

        [JsonProperty("name")]
        public TranslationDTO Name { get; set; }

        [JsonProperty("points")]
        public List<BasicTrailPointDTO> Points { get; set; }

        [JsonProperty("length")]
        public int Length { get; set; }
    }
}
