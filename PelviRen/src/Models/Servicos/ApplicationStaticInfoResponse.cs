/*
 * Holds the static information entries that a response lists under the "InfSys" JSON key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class ApplicationStaticInfoResponse : BaseB3Response
    {
        [JsonProperty("InfSys")]
        public List<InformacaoEstatica> ListaInformacaoEstatica { get; set; }
    }
}
