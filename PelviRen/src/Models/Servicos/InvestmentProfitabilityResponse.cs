/*
 * Returns bond profitability entries under "TrsrBdQtnList" alongside the inherited processing
 * status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class InvestmentProfitabilityResponse : BaseProcessingStatus
    {
        [JsonProperty("TrsrBdQtnList")]
        public List<Rentabilidade> ListaRentabilidade { get; set; }
    }
}
