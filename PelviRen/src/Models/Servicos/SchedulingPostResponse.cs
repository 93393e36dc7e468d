using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// The registered schedule comes back as an Operacao under Prtcol.
    /// </summary>
    public class SchedulingPostResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes da operação agendada realizada
        /// </summary>
        [JsonProperty("Prtcol")]
        public Operacao Protocolo { get; set; }
    }
}
