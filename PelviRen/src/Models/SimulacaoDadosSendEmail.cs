using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Every amount is a string, so values are sent already formatted, unlike the double fields of
    /// SimulacaoDados.
    /// </summary>
    public class SimulacaoDadosSendEmail
    {
        /// <summary>
        /// Valor da rentabilidade bruta.
        /// </summary>
        [JsonProperty("anulInvstmtRate")]
        public string RentabilidadeBruta { get; set; }

        /// <summary>
        /// Valor da taxa de custódia.
        /// </summary>
        [JsonProperty("ctdyFee")]
        public string ValorTaxaCustodia { get; set; }

        /// <summary>
        /// Valor do imposto de renda.
        /// </summary>
        [JsonProperty("evsIncmTax")]
        public string ValorImpostoRenda { get; set; }

        /// <summary>
        /// Valor bruto do resgate.
        /// </summary>
        [JsonProperty("grssAmt")]
        public string ValorBrutoResgate { get; set; }

        /// <summary>
        /// Valor total dos aportes mensais.
        /// </summary>
        [JsonProperty("mnthlyCntrbtnTtl")]
        public string ValorTotalAportesMensais { get; set; }

        /// <summary>
        /// Valor líquido do resgate.
        /// </summary>
        [JsonProperty("netAmt")]
        public string ValorLiquidoResgate { get; set; }

        /// <summary>
        /// Rentabilidade líquida.
        /// </summary>
        [JsonProperty("netPfb")]
        public string RentabilidadeLiquida { get; set; }

        /// <summary>
        /// Amount of the one-time investment, as text like the other fields.
        /// </summary>
        [JsonProperty("unqInvstmtVal")]
        public string ValorAplicacaoUnica { get; set; }

        /// <summary>
        /// Série de títulos de dratadex disponível para compra ou resgate, em virtude da simulação.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public TituloSendMail Titulo { get; set; }
    }
}
