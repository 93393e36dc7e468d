/*
 * Holds one simulation result deserialized from the API, plus display strings that UtilFormatacao
 * builds on each read.
 */
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.ValueObjects
{
    public class CalculoSimulacaoRendaMais
    {
        [JsonProperty("targetTreasuryBondTotalQuantity")]
        public decimal QuantidadeTotal { get; set; }

        [JsonProperty("targetTreasuryBondQuantity")]
        public decimal QuantidadeFaltante { get; set; }

        [JsonProperty("targetTotalTreasuryBondValue")]
        public decimal ValorTotal { get; set; }

        [JsonProperty("firstInvestmentQuantity")]
        public decimal QuantidadeAporteInicial { get; set; }

        [JsonProperty("firstInvestmentValue")]
        public decimal ValorAporteInicial { get; set; }

        /// <summary>
        /// Binding uses the attribute strings, so a C# property can be renamed freely, but each key
        /// must stay spelled exactly as the payload has it.
        /// </summary>
        [JsonProperty("montlyEstimatedQuantity")]
        public decimal QuantidadeEstimadaMensal { get; set; }

        [JsonProperty("montlyEstimatedValue")]
        public decimal ValorEstimadoMensal { get; set; }

        [JsonProperty("totalMonthsUntilConversionDate")]
        public int MesesAteConversao { get; set; }

        [JsonProperty("earnedIncomeValue")]
        public decimal ValorJaAtingido { get; set; }

        /// <summary>
        /// These computed strings have no JsonIgnore, so serializing this object with Newtonsoft
        /// also writes them out.
        /// </summary>
        public string QuantidadeTotalFormatada => UtilFormatacao.FormataNumeroSemMoedaDecimal(QuantidadeTotal);

        public string QuantidadeFaltanteFormatada => UtilFormatacao.FormataNumeroSemMoedaDecimal(QuantidadeFaltante);

        /// <summary>
        /// Negative monthly quantities display as zero, so -1.5 formats as 0; the total and missing
        /// quantities are shown unclamped.
        /// </summary>
        public string QuantidadeMensalFormatada =>
            UtilFormatacao.FormataNumeroSemMoedaDecimal(QuantidadeEstimadaMensal < 0 ? 0 : QuantidadeEstimadaMensal);
    }
}
