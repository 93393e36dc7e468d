using System;
using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Serviço responsável por informar o identificador de criação da ordem
    /// e o status das Ordens referente aos gêneros pagamento para
    /// operações compra, venda e transferência, minhas operações.
    /// </summary>
    public class PaymentInformation
    {
        /// <summary>
        /// Identificador da criação da ordem.
        /// </summary>
        [JsonProperty("pyInf")]
        public string PaymentIdentifier { get; set; }

        /// <summary>
        /// Reads the top-level "cd"; the nested PaymentInformationStatus also maps its own "cd",
        /// and the two are separate values.
        /// </summary>
        [JsonProperty("cd")]
        public int PaymentInformationCode { get; set; }

        /// <summary>
        /// Data da realização da ordem.
        /// </summary>
        [JsonProperty("crtDt")]
        public DateTime? PaymentInformationCreationDate { get; set; }

        /// <summary>
        /// Data da atualização da ordem.
        /// </summary>
        [JsonProperty("uptDt")]
        public DateTime? PaymentInformationUpdateDate { get; set; }

        /// <summary>
        /// Status da Ordem.
        /// </summary>
        [JsonProperty("pyInfSts")]
        public PaymentInformationStatus PaymentInformationStatus { get; set; }
    }

    /// <summary>
    /// Serviço responsável por informar o código e a descrição do status
    /// de uma ordem de um determinado produto.
    /// </summary>
    public class PaymentInformationStatus
    {
        /// <summary>
        /// Código do status da Ordem.
        /// </summary>
        /// <remarks>
        /// Os valores válidos são: <br />
        /// 1 - NonessentialList <br />
        /// 1.1 - OrderLimitExceeded <br />
        /// 2 - TransmissionSuccess <br />
        /// 2.1 - TransmissionFailed <br />
        /// 3 - AcceptedByX9 <br />
        /// 3.1 - X9RejectedPaymentError <br />
        /// 3.2 - X9RejectedPaymentWarning <br />
        /// 4 - PaymentNotAllowedByDebitedBank <br />
        /// 4.1 - QiBusAuthorizing <br />
        /// 4.2 - QiBusAuthorized <br />
        /// 4.3 - DocumentNotFoundPayment <br />
        /// 5 - Paid <br />
        /// 6 - QiBusAuthorizationFailed <br />
        /// 6.1 - InvalidAmount <br />
        /// 6.2 - ReverseDueToDebtBalance <br />
        /// 6.3 - PreventiveControlError <br />
        /// 6.4 - MerchantUnauthorized <br />
        /// 6.5 - UscOffline <br />
        /// 6.6 - SettlementError <br />
        /// 6.7 - ReactiveControlError <br />
        /// 6.8 - ReactiveControlBlockError <br />
        /// 6.9 - TimeLimitExceeded <br />
        /// 6.10 - SettlementError_AccountClosedRelocated <br />
        /// 7 - AdministrativeReverse <br />
        /// 7.1 - SettlementDebitTransactionDenied <br />
        /// 7.2 - SettlementDebitTransactionDeniedDueToBankError <br />
        /// 7.3 - SettlementDebitTransactionDeniedDueToBankFileError <br />
        /// 7.4 - QiBusAuthorizationFailed <br />
        /// 7.5 - PreventivControlError <br />
        /// 7.6 - ProcessedButEnrollmentRejected <br />
        /// 7.7 - RejectedManually <br />
        /// 7.8 - RejectedDueToQiWalletError <br />
        /// 9 - AcceptedNoSettlementInformationReceived (Confirmada, mas não houve recebimento de informação de liquidação);
        /// </remarks>
        [JsonProperty("cd")]
        public int PaymentInformationStatusCode { get; set; }

        /// <summary>
        /// Descrição do status da Ordem.
        /// </summary>
        [JsonProperty("nm")]
        public string PaymentInformationStatusDescription { get; set; }
    }
}
