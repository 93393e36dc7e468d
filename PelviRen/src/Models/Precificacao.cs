using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Classe precificação.
    /// </summary>
    public class Precificacao
    {
        /// <summary>
        /// Mercado.
        /// </summary>
        [JsonProperty("TrsrBdMkt")]
        public Mercado Mercado { get; set; }

        /// <summary>
        /// Valor do Título.
        /// </summary>
        [JsonProperty("untrInvstmtVal")]
        public double ValorTitulo { get; set; }

        /// <summary>
        /// Valor Mínimo para investir.
        /// </summary>
        [JsonProperty("minInvstmtAmt")]
        public double ValorMinimoInvestir { get; set; }

        /// <summary>
        /// Taxa Investimento Anual.
        /// </summary>
        [JsonProperty("anulInvstmtRate")]
        public double TaxaInvestimentoAnual { get; set; }

        /// <summary>
        /// Preço Unitário Resgate.
        /// </summary>
        [JsonProperty("untrRedVal")]
        public decimal? PrecoUnitarioResgate { get; set; }

        /// <summary>
        /// Taxa Resgate Anual.
        /// </summary>
        [JsonProperty("anulRedRate")]
        public decimal? TaxaResgateAnual { get; set; }

        /// <summary>
        /// Quantidade minima para resgate.
        /// </summary>
        [JsonProperty("minRedQty")]
        public decimal MinimumRedepmtionQuantity { get; set; }

        /// <summary>
        /// Valor minimo para resgate.
        /// </summary>
        [JsonProperty("minRedVal")]
        public decimal MinimumRedepmtionValue { get; set; }

        /// <summary>
        /// Display string with two decimals and a currency sign, recomputed from ValorTitulo on
        /// each read.
        /// </summary>
        public string ValorTituloFormatada => UtilFormatacao.FormataNumeroComMoeda(this.ValorTitulo, 2);

        /// <summary>
        /// Same currency formatting, applied to the minimum investment.
        /// </summary>
        public string ValorMinimoInvestirFormatado => UtilFormatacao.FormataNumeroComMoeda(this.ValorMinimoInvestir, 2);
    }
}
