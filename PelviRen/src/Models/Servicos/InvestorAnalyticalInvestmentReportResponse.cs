/*
 * Holds an analytical investment report read from JSON: a list of per-item details, a consolidated
 * total and paging data, each under the key in its attribute, on top of the members BaseB3Response
 * adds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class InvestorAnalyticalInvestmentReportResponse : BaseB3Response
    {
        /// <summary>
        /// Lista de detalhes dos investimentos
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<ExtratoAnaliticoData> ListaExtratoAnaliticoData { get; set; }

        /// <summary>
        /// Resumo total dos detalhes dos investimento
        /// </summary>
        [JsonProperty("InvstrCnsltdPos")]
        public ExtratoAnaliticoTotal ExtratoAnaliticoTotal { get; set; }

        [JsonProperty("Pgntn")]
        public Paginacao Paginacao { get; set; }

        /// <summary>
        /// This and the next three properties have no JsonProperty attribute, so Json.NET maps them
        /// by their own names.
        /// </summary>
        public Usuario Usuario { get; set; }

        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        public Titulo Titulo { get; set; }

        public string AnoMesPosicao { get; set; }
    }
}
