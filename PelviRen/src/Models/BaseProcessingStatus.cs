/*
 * Base for responses that carry a processing status. New instances start with code "0", which
 * counts as success. SetStatus replaces the whole status object, and Success reads it back.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class BaseProcessingStatus
    {
        /// <summary>
        /// Order 9999999 puts "BizSts" after every property with a lower or default order when
        /// serializing.
        /// </summary>
        [JsonProperty("BizSts", Order = 9999999)]
        public ProcessingStatus ProcessingStatus { get; set; }

        protected BaseProcessingStatus()
        {
            ProcessingStatus = new ProcessingStatus
            {
                StatusCode = BizSts.PROCESSAMENTO_OK,
                StatusDescription = null
            };
        }

        public void SetStatus(string statusCode, string statusDescription)
        {
            ProcessingStatus = new ProcessingStatus(statusCode, statusDescription);
        }

        /// <summary>
        /// False when the status is null or its code is anything other than "0". That includes the
        /// "1" and "-1" codes built in BaseResponseMessage.
        /// </summary>
        [JsonIgnore]
        public bool Success => ProcessingStatus != null && BizSts.PROCESSAMENTO_OK.Equals(ProcessingStatus.StatusCode);
    }
}
