/*
 * Groups one institution's consolidated statement: its list of title rows, its totals, and its
 * code and name, all read from JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models
{
    public class ExtratoConsolidadoInstituicao
    {
        [JsonProperty("TrsrBdTradgList")]
        public List<ExtratoConsolidadoInstituicaoTitulo> ListaExtratoConsolidadoInstituicaoTitulo { get; set; }

        [JsonProperty("InvstrCnsltdPos")]
        public ExtratoConsolidadoInstituicaoTotal ExtratoConsolidadoInstituicaoTotal { get; set; }

        [JsonProperty("cd")]
        public int CdInstituicao { get; set; }

        [JsonProperty("nm")]
        public string NomeInstituicao { get; set; }

        [JsonIgnore]
        public InstituicaoFinanceira InstituicaoFinanceira
        {
            // Builds a new InstituicaoFinanceira on every read with only Codigo and Nome set, so
            // changes made to the returned object are not kept.
            get { return new InstituicaoFinanceira { Codigo = CdInstituicao, Nome = NomeInstituicao }; }
        }
    }
}
