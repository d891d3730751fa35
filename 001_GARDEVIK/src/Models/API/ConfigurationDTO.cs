using Newtonsoft.Json;
using System.Collections.Generic;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Server payload describing the tour's main menu, deserialized straight into tile view models.
    /// </summary>
    public class ConfigurationDTO
    {
        /// <summary>
        /// Tiles in main menu of tour.
        /// </summary>
        [JsonProperty(PropertyName = "tiles")]
        public List<TileViewModel> Tiles { get; set; }
    }
}
