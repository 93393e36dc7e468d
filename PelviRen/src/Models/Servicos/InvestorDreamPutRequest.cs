using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// The update is sent as a list under DreamList, even when it holds one dream.
    /// </summary>
    public class InvestorDreamPutRequest
    {
        /// <summary>
        /// Detalhes do sonho a ser atualizado
        /// </summary>
        [JsonProperty("DreamList")]
        public List<Sonho> ListaSonhoPut { get; set; }
    }

    public class InvestorDreamPutResponse : BaseB3Response
    {
    }
}
