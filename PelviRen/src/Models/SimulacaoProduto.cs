using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Simulação de Produto de Rentabilidade.
    /// </summary>
    public class SimulacaoProduto
    {
        /// <summary>
        /// Código do produto de rendimento.
        /// </summary>
        [JsonProperty("cd")]
        public int CodigoProduto { get; set; }

        /// <summary>
        /// Nome do produto de rendimento.
        /// </summary>
        [JsonProperty("nm")]
        public string NomeProduto { get; set; }

        /// <summary>
        /// Taxa de administração.
        /// </summary>
        [JsonProperty("invstmtFndFee")]
        public double? TaxaAdministracao { get; set; }

        /// <summary>
        /// Taxa de administração.
        /// </summary>
        [JsonProperty("invstmtFndFeeInf")]
        public string InformacaoTaxaAdministracao { get; set; }

        /// <summary>
        /// Rentabilidade do produto de rendimento.
        /// </summary>
        [JsonProperty("pfbFee")]
        public double Rentabilidade { get; set; }
    }
}
