/*
 * Lists the bonds available for a goal, read from the "DreamTrsrBdList" JSON key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DreamAvailableBondsResponse : BaseB3Response
    {
        [JsonProperty("DreamTrsrBdList")]
        public List<TituloParaSonho> ListaTitulosDisponiveisSonho { get; set; }
    }
}
