using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Serialized as the redemption body. Because it inherits BaseB3Response, any public inherited
    /// members without JsonIgnore are written too.
    /// </summary>
    public class RedemptionRequest : BaseB3Response
    {
        /// <summary>
        /// Detalhes da instituição financeira onde os títulos de investimento se encontram
        /// </summary>
        [JsonProperty("Pty")]
        public RedemptionRequestInstituicaoFinanceira InstituicaoFinanceira { get; set; }

        /// <summary>
        /// Lista com os detalhes dos títulos de investimento
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<RedemptionRequestTituloResgate> ListaTituloInvestimento { get; set; }
    }

    /// <summary>
    /// Only the institution code is sent, as Pty.cd.
    /// </summary>
    public class RedemptionRequestInstituicaoFinanceira
    {
        /// <summary>
        /// Código da instituição financeira
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }
    }

    /// <summary>
    /// Price, quantity and amount are sent separately and none is derived from the others. Price
    /// 100.5 with quantity 2 does not set ValorResgate to 201.
    /// </summary>
    public class RedemptionRequestTituloResgate
    {
        /// <summary>
        /// Preço unitário (do título) ou da cota (de fundos)
        /// </summary>
        [JsonProperty("bdVal")]
        public double PrecoUnitario { get; set; }

        /// <summary>
        /// Quantidade de títulos, cotas de fundos e ativos a ser resgatada
        /// </summary>
        [JsonProperty("bdQty")]
        public double QuantidadeResgate { get; set; }

        /// <summary>
        /// Valor do resgate
        /// </summary>
        [JsonProperty("grssAmt")]
        public double ValorResgate { get; set; }

        /// <summary>
        /// Detalhe do título de investimento a ser resgatado
        /// </summary>
        [JsonProperty("TrsrBd")]
        public RedemptionRequestTitulo Titulo { get; set; }
    }

    public class RedemptionRequestTitulo
    {
        /// <summary>
        /// Código do título de investimento
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }
    }
}
