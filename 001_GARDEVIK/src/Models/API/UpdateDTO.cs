using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// DTO of update endpoint.
    /// </summary>
    public class UpdateDTO : ResultDTO
    {
        /// <summary>
        /// Translated name of a tour.
        /// </summary>
        [JsonProperty (PropertyName = "name")]
        public TranslationDTO Name { get; set; }

        /// <summary>
        /// Unique tour key.
        /// </summary>
        [JsonProperty (PropertyName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// URI to a picture representing the tour.
        /// </summary>
        [JsonProperty (PropertyName = "image_url")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Initial date of a tour.
        /// </summary>
        [JsonProperty (PropertyName = "start_date")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Number of days the tour lasts.
        /// </summary>
        [JsonProperty (PropertyName = "days_count")]
        public int DaysCount { get; set; }

        /// <summary>
        /// Version of all data.
        /// </summary>
        [JsonProperty (PropertyName = "version")]
        public int Version { get; set; }

        /// <summary>
        /// The description of what is happening on each of the tour's day.
        /// </summary>
        [JsonProperty (PropertyName = "days")]
        public List<DayDTO> Days { get; set; }

        /// <summary>
        /// Basic trails specification.
        /// </summary>
        [JsonProperty (PropertyName = "basic_trails")]
        public List<BasicTrailDTO> BasicTrails { get; set; }

        /// <summary>
        /// Attractions specification.
        /// </summary>
        [JsonProperty (PropertyName = "attractions")]
        public List<AttractionDTO> Attractions { get; set; }

        /// <summary>
        /// Notes specification.
        /// </summary>
        [JsonProperty (PropertyName = "notes")]
        public List<NoteDTO> Notes { get; set; }

        /// <summary>
        /// Alarm numbers specification.
        /// </summary>
        [JsonProperty (PropertyName = "alarm_numbers")]
        public List<AlarmNumberDTO> AlarmNumbers { get; set; }
    }
}
