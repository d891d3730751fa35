using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of result returned by server
    /// </summary>
    public class ResultDTO
    {
        /// <summary>
        /// Error code. If there were no errors, parameter should be equal to <c>null</c>.
        /// </summary>
        [JsonProperty (PropertyName = "error_code")]
        public ErrorCodeEnum? ErrorCode { get; set; }

        /// <summary>
        /// Status of operation
        /// </summary>
        public bool IsCorrect => this.ErrorCode == null;
    }
}
