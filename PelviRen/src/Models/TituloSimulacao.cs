/*
 * Holds one bond's simulation result: fees, income tax, gross and net redemption, the monthly
 * contribution total, the single investment amount, and net and gross profitability, all read from
 * short JSON keys. The formatting members turn each figure into currency or percentage text
 * through UtilFormatacao on every read, and they are never serialized.
 */
namespace PelviRen.Models
{
    using Newtonsoft.Json;
    using PelviRen.Utils;

    public class TituloSimulacao
    {
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }

        [JsonProperty("ctdyFee")]
        public double ValorTaxaCustodia { get; set; }

        [JsonProperty("ptyFee")]
        public double ValorTaxaAdministracao { get; set; }

        [JsonProperty("evsIncmTax")]
        public double ValorImpostoRenda { get; set; }

        [JsonProperty("grssAmt")]
        public double ValorBrutoResgate { get; set; }

        [JsonProperty("mnthlyTtl")]
        public double ValorTotalAportesMensais { get; set; }

        [JsonProperty("netAmt")]
        public double ValorLiquidoResgate { get; set; }

        [JsonProperty("unqInvstmtVal")]
        public double ValorAplicacaoUnica { get; set; }

        [JsonProperty("netPfb")]
        public double RentabilidadeLiquida { get; set; }

        /// <summary>
        /// Gross profitability is read from the "anulInvstmtRate" key, the same key
        /// InvestmentRequestTitulo uses for its annual rate.
        /// </summary>
        [JsonProperty("anulInvstmtRate")]
        public double RentabilidadeBruta { get; set; }

        #region Métodos de formatação

        [JsonIgnore]
        public string ValorTaxaAdministracaoFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorTaxaAdministracao);

        [JsonIgnore]
        public string ValorTaxaCustodiaFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorTaxaCustodia);

        /// <summary>
        /// Total costs are the administration and custody fees summed before formatting, so 12.50
        /// plus 3.20 shows as 15.70.
        /// </summary>
        [JsonIgnore]
        public string ValorCustosFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorTaxaAdministracao + ValorTaxaCustodia);

        [JsonIgnore]
        public string ValorImpostoRendaFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorImpostoRenda);

        [JsonIgnore]
        public string ValorBrutoResgateFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorBrutoResgate);

        [JsonIgnore]
        public string ValorTotalAportesMensaisFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorTotalAportesMensais);

        [JsonIgnore]
        public string ValorLiquidoResgateFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorLiquidoResgate);

        [JsonIgnore]
        public string ValorAplicacaoUnicaFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorAplicacaoUnica);

        /// <summary>
        /// Uses percentage formatting, unlike the currency-formatted amounts above.
        /// </summary>
        [JsonIgnore]
        public string RentabilidadeBrutaFormatada => UtilFormatacao.FormataNumeroComPercentual(RentabilidadeBruta);

        [JsonIgnore]
        public string RentabilidadeLiquidaFormatada => UtilFormatacao.FormataNumeroComPercentual(RentabilidadeLiquida);

        #endregion
    }
}
