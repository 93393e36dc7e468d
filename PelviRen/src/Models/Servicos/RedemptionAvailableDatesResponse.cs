/*
 * Response listing the available redemption dates, read from the "ClnrDayList" JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class RedemptionAvailableDatesResponse : BaseB3Response
    {
        [JsonProperty("ClnrDayList")]
        public List<DataResgate> ListaDatasResgate { get; set; }
    }
}
