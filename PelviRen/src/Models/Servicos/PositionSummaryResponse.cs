using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// One Posicao per financial institution, under InvstrPosList.
    /// </summary>
    public class PositionSummaryResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes dos investimentos por instituição financeira
        /// </summary>
        [JsonProperty("InvstrPosList")]
        public List<Posicao> ListaPosicao { get; set; }
    }
}
