/*
 * Returns the advisor list of a deadline simulation under "SmltnAdvsrList", as the coupon payment
 * response does.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DeadlineSimulationResponse : BaseB3Response
    {
        [JsonProperty("SmltnAdvsrList")]
        public List<Orientador> ListaOrientador { get; set; }
    }
}
