using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class InvestorConsolidatedInvestmentReportResponse : BaseB3Response
    {
        /// <summary>
        /// Lista com detalhes de investimento para cada instituição financeira
        /// </summary>
        [JsonProperty("PtyList")]
        public List<ExtratoConsolidadoInstituicao> ListaExtratoConsolidadoInstituicao { get; set; }

        /// <summary>
        /// Usuario and AnoMesPosicao have no JsonProperty, so they bind only to JSON keys matching
        /// these property names.
        /// </summary>
        public Usuario Usuario { get; set; }

        public string AnoMesPosicao { get; set; }
    }
}
