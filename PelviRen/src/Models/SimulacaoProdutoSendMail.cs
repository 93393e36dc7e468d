using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Simulação de Produto de Rentabilidade.
    /// </summary>
    public class SimulacaoProdutoSendMail
    {
        /// <summary>
        /// Código do produto de rendimento.
        /// </summary>
        [JsonProperty("cd")]
        public string CodigoProduto { get; set; }

        /// <summary>
        /// Rentabilidade do produto de rendimento.
        /// </summary>
        [JsonProperty("pfbFee")]
        public string Rentabilidade { get; set; }

        /// <summary>
        /// Taxa de administração.
        /// </summary>
        [JsonProperty("invstmtFndFee")]
        public string TaxaAdministracao { get; set; }
    }
}
