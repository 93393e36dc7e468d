/*
 * Same JSON shape as TituloCotacaoSimulacao, but the list holds TituloSimulacaoSendMail items and
 * the date stays unparsed text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models
{
    public class TituloCotacaoSimulacaoSendMail
    {
        [JsonProperty("dt")] public string DataReferencia { get; set; }

        [JsonProperty("TrsrBdTradgList")] public List<TituloSimulacaoSendMail> ListaProduto { get; set; }
    }
}
