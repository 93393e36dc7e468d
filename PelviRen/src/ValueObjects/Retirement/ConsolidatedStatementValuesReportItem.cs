/*
 * Money and quantity figures of one consolidated retirement statement as sent by the API, plus two
 * display strings.
 */
using Newtonsoft.Json;

using PelviRen.Utils;

namespace PelviRen.ValueObjects.Retirement
{
    public class ConsolidatedStatementValuesReportItem
    {
        [JsonProperty("investedAmount")]
        public decimal InvestedAmount { get; set; }

        [JsonProperty("grossAmount")]
        public decimal GrossAmount { get; set; }

        [JsonProperty("netAmount")]
        public decimal NetAmount { get; set; }

        [JsonProperty("bondQuantity")]
        public decimal BondQuantity { get; set; }

        [JsonProperty("blockedQuantity")]
        public decimal BlockedQuantity { get; set; }

        [JsonProperty("custodyFee")]
        public decimal CustodyFee { get; set; }

        [JsonProperty("partyFee")]
        public decimal PartyFee { get; set; }

        [JsonProperty("envisagedIncomeTax")]
        public decimal EnvisagedIncomeTax { get; set; }

        [JsonProperty("envisagedFinancialTransactionTax")]
        public decimal EnvisagedFinancialTransactionTax { get; set; }

        /// <summary>
        /// Declared as decimal, so a JSON integer id deserializes into it without loss.
        /// </summary>
        [JsonProperty("bondIndexerId")]
        public decimal BondIndexerId { get; set; }

        [JsonProperty("bondIndexerName")]
        public string BondIndexerName { get; set; }

        /// <summary>
        /// These two strings are not marked JsonIgnore, so Newtonsoft writes them when the object
        /// is serialized; being get-only, they are skipped on reading. The quantity formats without
        /// currency and NetAmount with it.
        /// </summary>
        public string QuantidadeTitulosEmCarteira => UtilFormatacao.FormataNumeroSemMoedaDecimal(BondQuantity);

        public string ValorLiquido => UtilFormatacao.FormataNumeroComMoedaDecimal(NetAmount);
    }
}
