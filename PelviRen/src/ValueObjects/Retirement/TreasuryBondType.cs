/*
 * Code and description of a bond type, bound from the JSON keys shown.
 */
using Newtonsoft.Json;

namespace PelviRen.ValueObjects.Retirement
{
    public class TreasuryBondType
    {
        [JsonProperty("treasuryBondTypeCode")]
        public int TreasuryBondTypeCode { get; set; }

        [JsonProperty("treasuryBondTypeDescription")]
        public string TreasuryBondTypeDescription { get; set; }
    }
}
