/*
 * A bond offer as bound from JSON: the bond, its type, unit price, minimum amounts and an
 * availability flag.
 */
using Newtonsoft.Json;

using PelviRen.Utils;

namespace PelviRen.ValueObjects.Retirement
{
    public class TreasuryBondTrading
    {
        [JsonProperty("treasuryBond")]
        public TreasuryBond TreasuryBond { get; set; }

        [JsonProperty("treasuryBondType")]
        public TreasuryBondType TreasuryBondType { get; set; }

        [JsonProperty("unitaryInvestimentValue")]
        public decimal UnitaryInvestmentValue { get; set; }

        [JsonProperty("investmentBondMinimumQuantity")]
        public decimal InvestmentBondMinimumQuantity { get; set; }

        [JsonProperty("investmentBondMinimumValue")]
        public decimal InvestmentBondMinimumValue { get; set; }

        [JsonProperty("avaiableIndicator")]
        public bool AvaiableIndicator { get; set; }

        /// <summary>
        /// Formats the unit investment value with currency; it is JsonIgnore, so it never
        /// round-trips through JSON.
        /// </summary>
        [JsonIgnore]
        public string ValorLiquido => UtilFormatacao.FormataNumeroComMoedaDecimal(UnitaryInvestmentValue);
    }
}
