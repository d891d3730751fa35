using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of note.
    /// </summary>
    public class NoteDTO
    {
        /// <summary>
        /// Identified of note.
        /// </summary>
        [JsonProperty (PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Translated name of note.
        /// </summary>
        [JsonProperty (PropertyName = "name")]
        public TranslationDTO Name { get; set; }

        /// <summary>
        /// URI to a picture of the note's icon.
        /// </summary>
        [JsonProperty (PropertyName = "icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Details about particular note.
        /// </summary>
        [JsonProperty (PropertyName = "sections")]
        public List<NoteSectionDTO> Sections { get; set; }
    }
}
