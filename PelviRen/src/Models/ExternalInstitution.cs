/*
 * Holds an external institution's name, read from JSON key "nm".
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class ExternalInstitution
    {
        [JsonProperty("nm")]
        public string Name { get; set; }
    }
}
