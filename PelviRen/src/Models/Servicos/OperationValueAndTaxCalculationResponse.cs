using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Uses the same keys as the request (Pty, TrsrBdTradgList, OprnTp) but with full types. Adds
    /// totals under InvstrCnsltdPos and market data under TrsrBondMkt.
    /// </summary>
    public class OperationValueAndTaxCalculationResponse : BaseB3Response
    {
        /// <summary>
        /// Instituição financeira associada ao título
        /// </summary>
        [JsonProperty("Pty")]
        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        /// <summary>
        /// Lista de títulos relacionados a operação
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<TituloOperacao> ListaTitulosOperacao { get; set; }

        /// <summary>
        /// Tipo de transação realizada
        /// </summary>
        [JsonProperty("OprnTp")]
        public TipoTransacao TipoTransacao { get; set; }

        /// <summary>
        /// Totalizador das operações e taxas associadas ao investimento
        /// </summary>
        [JsonProperty("InvstrCnsltdPos")]
        public TotalizadorOperacao TotalizadorOperacao { get; set; }

        /// <summary>
        /// Detalhes do mercado
        /// </summary>
        [JsonProperty("TrsrBondMkt")]
        public Mercado Mercado { get; set; }
    }
}
