using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo de simulação padrão do tesouro direito.
    /// </summary>
    public class SimulacaoPadrao
    {
        /// <summary>
        /// Código do título.
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }

        /// <summary>
        /// Nome do título.
        /// </summary>
        [JsonProperty("nm")]
        public string Nome { get; set; }

        /// <summary>
        /// Data de vencimento do título.
        /// </summary>
        [JsonProperty("mtrtyDt")]
        public string DataVencimento { get; set; }

        /// <summary>
        /// Rentabilidade pré-fixada do títulso(%)
        /// </summary>
        [JsonProperty("proftBdFee")]
        public double RentabilidadePrefixadaTitulo { get; set; }
    }
}
