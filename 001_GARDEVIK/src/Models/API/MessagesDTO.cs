using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of messages.
    /// </summary>
    public class MessagesDTO : ResultDTO
    {
        /// <summary>
        /// Collection of messages.
        /// </summary>
        [JsonProperty (PropertyName = "messages")]
        public List<MessageDTO> Messages { get; set; }
    }
}
