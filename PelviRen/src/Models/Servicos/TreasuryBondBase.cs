/*
 * Holds the bond fields shared by the models below, each mapped to a short JSON key. Value types
 * are nullable, so a missing key leaves null rather than zero or false. Name is virtual, so
 * derived types may override it.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System;

    public abstract class TreasuryBondBase
    {
        [JsonProperty("cd")]
        public int? Code { get; set; }

        [JsonProperty("nm")]
        public virtual string Name { get; set; }

        [JsonProperty("mtrtyDt")]
        public DateTime? MaturityDate { get; set; }

        [JsonProperty("wdwlDt")]
        public DateTime? WithdrawalDate { get; set; }

        [JsonProperty("semiAnulIntrstInd")]
        public bool? SemiannualInvestmentIndication { get; set; }

        [JsonProperty("featrs")]
        public string Features { get; set; }

        [JsonProperty("isinCd")]
        public string ISINCode { get; set; }
    }
}
