using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Indexer projection used by the simulator; its Indexador name is compared with TAXA_SELIC and
    /// IPCA.
    /// </summary>
    public class SimulacaoIndexador
    {
        /// <summary>
        /// These must match the "nm" value from the API exactly, including case and spacing.
        /// </summary>
        public const string TAXA_SELIC = "Taxa Selic";
        public const string IPCA = "IPCA";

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

        /// <summary>
        /// Informação do apresentação do percentual calculado do indexador.
        /// </summary>
        [JsonProperty("infPrjn")]
        public string InformacaoProjecaoIndexador { get; set; }
    }
}
