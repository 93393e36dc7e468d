using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Operation detail. Each section maps to its own JSON key and stays null when the service
    /// omits it. The transfer parts apply only to transfer operations.
    /// </summary>
    public class OperationDetailResponse : BaseB3Response
    {
        /// <summary>
        /// Informações gerais da operação
        /// </summary>
        [JsonProperty("Prtcol")]
        public Operacao Operacao { get; set; }

        /// <summary>
        /// Tipo de operação
        /// </summary>
        [JsonProperty("TradTxTp")]
        public TipoOperacao TipoOperacao { get; set; }

        /// <summary>
        /// Instituição financeira da operação
        /// </summary>
        [JsonProperty("Pty")]
        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        /// <summary>
        /// Instituição de destino da operação
        /// </summary>
        [JsonProperty("DstnPty")]
        public InstituicaoFinanceira InstituicaoFinanceiraDestino { get; set; }

        /// <summary>
        /// Investidor de origem (para operações de transferência)
        /// </summary>
        [JsonProperty("SrcInvstr")]
        public InvestidorOrigem InvestidorOrigem { get; set; }

        /// <summary>
        /// Investidor de destino (para operações de transferência)
        /// </summary>
        [JsonProperty("DstnInvstr")]
        public InvestidorDestino InvestidorDestino { get; set; }

        /// <summary>
        /// XtrnlInstn is mapped like the other sections and stays null when absent.
        /// </summary>
        [JsonProperty("XtrnlInstn")]
        public ExternalInstitution ExternalInstitution { get; set; }

        ///<summary>
        ///Detalhes dos títulos das operações
        ///</summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<DadosNegociacaoTitulo> ListaDadosNegociacaoTitulo { get; set; }

        /// <summary>
        /// Posição consolidada dos investimentos
        /// </summary>
        [JsonProperty("InvstrCnsltdPos")]
        public PosicaoConsolidada PosicaoConsolidada { get; set; }

        /// <summary>
        /// Contém o QR Code e o código de barras do boleto
        /// </summary>
        [JsonProperty("PayInfo")]
        public PaymentInformation PaymentInformation { get; set; }
    }
}
