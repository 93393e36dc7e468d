/*
 * Adds the protocol, financial institution and schedule sections, read from "Prtcol", "Pty" and
 * "Schg", to the shared response status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class BaseDetailResponse : BaseB3Response
    {
        [JsonProperty("Prtcol")]
        public Operacao Protocolo { get; set; }

        [JsonProperty("Pty")]
        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        [JsonProperty("Schg")]
        public Agendamento Agendamento { get; set; }
    }
}
