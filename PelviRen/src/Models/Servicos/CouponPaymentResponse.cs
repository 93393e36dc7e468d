/*
 * Returns the simulation advisor list under the "SmltnAdvsrList" JSON key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class CouponPaymentResponse : BaseB3Response
    {
        [JsonProperty("SmltnAdvsrList")]
        public List<Orientador> ListaOrientador { get; set; }
    }
}
