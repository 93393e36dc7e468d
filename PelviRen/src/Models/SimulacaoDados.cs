using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Custody fee and institution fee returned by the simulation.
    /// </summary>
    public class SimulacaoDados
    {
        /// <summary>
        /// Valor da taxa B3.
        /// </summary>
        [JsonProperty("ctdyFee")]
        public double ValorTaxaB3 { get; set; }

        /// <summary>
        /// Valor da taxa da instituição financeira.
        /// </summary>
        [JsonProperty("ptyFee")]
        public double ValorTaxaInstituicaoFinanceira { get; set; }
    }
}
