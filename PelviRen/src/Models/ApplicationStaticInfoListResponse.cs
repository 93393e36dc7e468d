/*
 * Response that carries the "InfSys" list of code and description entries along with the inherited
 * processing status.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models
{
    public class ApplicationStaticInfoListResponse : BaseProcessingStatus
    {
        [JsonProperty("InfSys")]
        public List<ApplicationStaticInfo> ApplicationStaticInfos { get; set; }
    }
}
