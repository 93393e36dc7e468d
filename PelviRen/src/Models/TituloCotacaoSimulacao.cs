/*
 * Maps a simulation quote from JSON: a reference date kept as raw text and its list of simulated
 * bonds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models
{
    public class TituloCotacaoSimulacao
    {
        [JsonProperty("dt")] public string DataReferencia { get; set; }

        [JsonProperty("TrsrBdTradgList")] public List<TituloSimulacao> ListaProduto { get; set; }
    }
}
