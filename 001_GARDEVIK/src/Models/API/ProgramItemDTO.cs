using Newtonsoft.Json;

namespace GARDEVIK.Models.API {
    /// <summary>
    /// Description of single program item.
    /// </summary>
    public class ProgramItemDTO
    {
        /// <summary>
        /// Translated name of program item.
        /// </summary>
        [JsonProperty (PropertyName = "name")]
        public TranslationDTO Name { get; set; }


    }
}
