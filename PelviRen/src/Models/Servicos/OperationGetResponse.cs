using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// The paging details under Pgntn describe which page ListaOperacoes holds.
    /// </summary>
    public class OperationGetResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes da paginação das operações
        /// </summary>
        [JsonProperty("Pgntn")]
        public Paginacao Paginacao { get; set; }

        /// <summary>
        /// Lista das operações na página
        /// </summary>
        [JsonProperty("PrtcolList")]
        public List<Operacao> ListaOperacoes { get; set; }
    }
}
