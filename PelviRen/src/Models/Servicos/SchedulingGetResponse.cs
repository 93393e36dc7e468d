using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Schg holds a list here, while SchedulingPostRequest sends Schg as a single object.
    /// </summary>
    public class SchedulingGetResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes da paginação dos agendamentos
        /// </summary>
        [JsonProperty("Pgntn")]
        public Paginacao Paginacao { get; set; }

        /// <summary>
        /// Lista de detalhes dos agendamentos na página
        /// </summary>
        [JsonProperty("Schg")]
        public List<Agendamento> ListaAgendamento { get; set; }
    }
}
