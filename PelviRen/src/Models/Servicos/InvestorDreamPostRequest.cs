using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Request and response share the DreamList key and the Sonho type, so a change to Sonho
    /// affects both directions.
    /// </summary>
    public class InvestorDreamPostRequest
    {
        /// <summary>
        /// Lista com os detalhes dos sonhos
        /// </summary>
        [JsonProperty("DreamList")]
        public List<Sonho> ListaSonhoPost { get; set; }
    }

    public class InvestorDreamPostResponse : BaseB3Response
    {
        /// <summary>
        /// Lista com os detalhes dos sonhos
        /// </summary>
        [JsonProperty("DreamList")]
        public List<Sonho> ListaSonhoInserido { get; set; }
    }
}
