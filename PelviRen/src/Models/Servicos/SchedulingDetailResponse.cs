/*
 * Scheduling detail response that extends BaseDetailResponse with the scheduled titles' data, read
 * from the "TrsrBdTradgList" JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class SchedulingDetailResponse : BaseDetailResponse
    {
        /// <summary>
        /// Lista de Títulos de Agendamento
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<DadosConsultaTitulosResgateInvestimento> DadosTitulosResgateInvestimento { get; set; }

    }
}
