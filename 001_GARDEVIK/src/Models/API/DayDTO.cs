using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of day.
    /// </summary>
    public class DayDTO
    {
        /// <summary>
        /// Number of day.
        /// </summary>
        [JsonProperty (PropertyName = "day_number")]
        public int Number { get; set; }

        /// <summary>
        /// List of information about given day.
        /// </summary>
        [JsonProperty (PropertyName = "program_items")]
        public List<ProgramItemDTO> ProgramItems { get; set; }
    }
}
