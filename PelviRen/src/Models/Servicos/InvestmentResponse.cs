/*
 * Reads the investment result: position, protocol, traded bonds and market data.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class InvestmentResponse : BaseB3Response
    {
        /// <summary>
        /// This is a public field, not a property, and Json.NET still maps it through its
        /// JsonProperty attribute.
        /// </summary>
        [JsonProperty("InvstmtPos")]
        public Posicao PosicaoInvestimento;

        [JsonProperty("Prtcol")]
        public Operacao Protocolo { get; set; }

        [JsonProperty("TrsrBdTradgList")]
        public List<TituloOperacao> ListaTitulosInvestidos { get; set; }

        [JsonProperty("TrsrBondMkt")]
        public Mercado Mercado { get; set; }
    }
}
