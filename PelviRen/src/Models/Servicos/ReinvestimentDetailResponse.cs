using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Builds on BaseDetailResponse; reinvestment titles arrive under RinvstmtList.
    /// </summary>
    public class ReinvestimentDetailResponse : BaseDetailResponse
    {
        /// <summary>
        /// Lista com os detalhes dos títulos de reinvestimento
        /// </summary>
        [JsonProperty("RinvstmtList")]
        public List<DadosConsultaTitulosReinvestimento> DadosTitulosReinvestimento { get; set; }
    }
}
