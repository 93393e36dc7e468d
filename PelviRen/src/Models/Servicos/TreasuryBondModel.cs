/*
 * Full treasury bond record. It adds investment and redemption amounts, annual rates, an index,
 * pricing and a business segment to the base fields, each bound to a compact JSON key. Scalar
 * fields are nullable, so a key missing from the reply leaves null.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    using System;
    using System.Collections.Generic;

    public class TreasuryBondModel : TreasuryBondBase
    {
        /// <summary>
        /// Amounts and rates are decimal, which keeps the decimal values from the JSON without
        /// binary rounding.
        /// </summary>
        [JsonProperty("minInvstmtAmt")]
        public decimal? ValorMinimoInvestimento { get; set; }

        [JsonProperty("untrInvstmtVal")]
        public decimal? PrecoUnitarioTitulo { get; set; }

        [JsonProperty("invstmtStbl")]
        public string InfoIndicacaoTitulo { get; set; }

        [JsonProperty("rcvgIncm")]
        public string InfoPagamentoRendimento { get; set; }

        [JsonProperty("anulInvstmtRate")]
        public decimal? TaxaInvestimentoAnual { get; set; }

        [JsonProperty("anulRedRate")]
        public decimal? TaxaResgateAnual { get; set; }

        [JsonProperty("minRedQty")]
        public decimal? quantidadeMinimaResgate { get; set; }

        [JsonProperty("untrRedVal")]
        public decimal? PrecoUnitarioResgate { get; set; }

        [JsonProperty("minRedVal")]
        public decimal? ValorMinimoResgate { get; set; }

        [JsonProperty("FinIndxs")]
        public Indexador Indexador { get; set; }

        /// <summary>
        /// PrcgLst fills a list, and Pricg below fills one entry of the same Precificacao type.
        /// </summary>
        [JsonProperty("PrcgLst")]
        public List<Precificacao> Precificacao { get; set; }

        [JsonProperty("Pricg")]
        public Precificacao PrecificacaoDetalhe { get; set; }

        [JsonProperty("proftBdFee")]
        public decimal? ProfitabilityBondFee { get; set; }

        [JsonProperty("convDt")]
        public DateTime? ConversaoData { get; set; }

        /// <summary>
        /// Unlike the quantities above, this count is an int, so a fractional JSON value would not
        /// fit.
        /// </summary>
        [JsonProperty("amortQuotQty")]
        public int? NumeroAmortizacao { get; set; }

        [JsonProperty("BusSegmt")]
        public SegmentoDeNegocio SegmentoDeNegocio { get; set; }
    }
}
