using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Possição consolidada do Investidor.
    /// </summary>
    public class PosicaoConsolidada
    {
        /// <summary>
        /// Valor previsto para resgate.
        /// </summary>
        [JsonProperty("netAmt")]
        public double ValorLiquido { get; set; }
    }
}
