/*
 * Response carrying a list of Orientador entries from the "SmltnAdvsrList" key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class RemunerationResponse : BaseB3Response
    {
        [JsonProperty("SmltnAdvsrList")]
        public List<Orientador> ListaOrientador { get; set; }
    }
}
