/*
 * Returns the suggested bonds under the "TrsrBdList" JSON key, plus the shared status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class InvestmentAdvisorResponse : BaseB3Response
    {
        [JsonProperty("TrsrBdList")]
        public List<Titulo> ListaTitulos { get; set; }
    }
}
