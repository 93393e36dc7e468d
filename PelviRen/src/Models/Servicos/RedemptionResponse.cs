using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Posicao is a public field rather than a property; Newtonsoft still maps it through its
    /// InvstrCnsltdPos key.
    /// </summary>
    public class RedemptionResponse : BaseB3Response
    {
        /// <summary>
        /// Posição dos títulos presentes nos investimentos
        /// </summary>
        [JsonProperty("InvstrCnsltdPos")]
        public Posicao Posicao;

        /// <summary>
        /// Detalhes da operação realizada
        /// </summary>
        [JsonProperty("Prtcol")]
        public Operacao Protocolo { get; set; }

        /// <summary>
        /// Lista dos títulos de investimento resgatados
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<TituloOperacao> ListaTitulosResgatados { get; set; }

        /// <summary>
        /// Detalhes do mercado
        /// </summary>
        [JsonProperty("TrsrBondMkt")]
        public Mercado Mercado { get; set; }
    }
}
