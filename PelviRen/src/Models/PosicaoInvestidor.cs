using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Totais de valores e quantidades disponíveis para resgate da posição do investidor para esse título.
    ///     De um título.
    /// </summary>
    public class PosicaoInvestidor
    {
        /// <summary>
        /// Valor total da quantidade disponível para resgate.
        /// </summary>
        [JsonProperty("avlblBdsQty")]
        public double TotalQuantidadeDisponivelResgate { get; set; }

        /// <summary>
        /// Valor bruto total disponível para resgate.
        /// </summary>
        [JsonProperty("avlblBdsVal")]
        public double TotalValorBrutoDisponivelResgate { get; set; }
    }
}
