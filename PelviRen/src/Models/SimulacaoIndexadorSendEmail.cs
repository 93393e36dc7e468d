using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// The name and average projection only, without the projection text, for the email payload.
    /// </summary>
    public class SimulacaoIndexadorSendEmail
    {
        /// <summary>
        /// Valor da média de projeção do Indexador.
        /// </summary>
        [JsonProperty("avrgPrjn")]
        public double MediaProjecao { get; set; }

        /// <summary>
        /// Nome do Indexador
        /// </summary>
        [JsonProperty("nm")]
        public string Indexador { get; set; }
    }
}
