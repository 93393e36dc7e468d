/*
 * Carries the custody agents read from the "custodiesAgents" JSON key, together with the inherited
 * processing status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class AgentesDeCustodiaResponse : BaseProcessingStatus
    {
        [JsonProperty("custodiesAgents")]
        public List<AgenteDeCustodia> ListaAgenteDeCustodia { get; set; }
    }
}
