using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Dreams arrive under the DreamList key; the list stays null when the key is absent.
    /// </summary>
    public class InvestorDreamGetResponse : BaseB3Response
    {
        /// <summary>
        /// Lista com os detalhes dos sonhos
        /// </summary>
        [JsonProperty("DreamList")]
        public List<Sonho> ListaSonho { get; set; }
    }
}
