using Newtonsoft.Json;
using System;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of message.
    /// </summary>
    public class MessageDTO
    {
        /// <summary>
        /// Subject of message.
        /// </summary>
        [JsonProperty(PropertyName = "subject")]
        public TranslationDTO Subject { get; set; }

        /// <summary>
        /// Content of message.
        /// </summary>
        [JsonProperty(PropertyName = "text")]
        public TranslationDTO Text { get; set; }

        /// <summary>
        /// Time of message sending.
        /// </summary>
        [JsonProperty(PropertyName = "sent_at")]
        public DateTime SentAt { get; set; }
    }
}
