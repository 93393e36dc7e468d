/*
 * Code and name of a report participant as read from JSON.
 */
using Newtonsoft.Json;

namespace PelviRen.ValueObjects.Retirement
{
    public class Participant
    {
        [JsonProperty("participantCode")]
        public string ParticipantCode { get; set; }

        [JsonProperty("participantName")]
        public string ParticipantName { get; set; }
    }
}
