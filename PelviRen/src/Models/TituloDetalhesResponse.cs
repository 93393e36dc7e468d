/*
 * Extends BaseB3Response with a bond, its type and an indexer, each read from its own top-level
 * JSON key.
 */
using Newtonsoft.Json;
using PelviRen.Models.Servicos;

namespace PelviRen.Models
{
    public class TituloDetalhesResponse : BaseB3Response
    {
        [JsonProperty("TrsrBd")] public Titulo Titulo { get; set; }

        [JsonProperty("TrsrBdType")] public TipoTitulo TipoTitulo { get; set; }


        [JsonProperty("FinIndxs")] public Indexador IndexadorTitulo { get; set; }
    }
}
