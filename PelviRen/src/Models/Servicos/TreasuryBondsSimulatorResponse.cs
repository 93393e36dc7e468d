/*
 * Simulator reply whose only added content is a list of Titulo entries read from TrsrBdList.
 */
namespace PelviRen.Models.Servicos
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class TreasuryBondsSimulatorResponse : BaseB3Response
    {
        [JsonProperty("TrsrBdList")]
        public List<Titulo> ListaTitulos { get; set; }
    }
}
