using Newtonsoft.Json;
using System;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Internal, unlike the other types here, so it is visible only inside this assembly.
    /// </summary>
    class PagTesouroRequestPaymentRequest
    {
        /// <summary>
        /// Número de Protocolo do Tesouro, retornado pelo Tesouro em uma operação de compra (BUY)
        /// </summary>
        [JsonProperty("protocolNumber")]
        public string Protocol { get; set; }

        /// <summary>
        /// URL para onde deve ser enviado o controle após o aceite do pagamento
        /// </summary>
        [JsonProperty("returnUrlDescription")]
        public string ReturnUrl { get; set; }
    }

    public class PagTesouroRequestPaymentResponse : BaseB3Response
    {
        /// <summary>
        /// The payment record sits under the lowercase data key; the property name is lowercase as
        /// well.
        /// </summary>
        [JsonProperty("data")]
        public Response data { get; set; }
    }

    /// <summary>
    /// Payment record: identifier, creation date, redirect URL, current state and protocol.
    /// </summary>
    public class Response {

        /// <summary>
        /// Identificador do pagamento no PagTesouro
        /// </summary>
        [JsonProperty("paymentIdentifier")]
        public string PaymentIdentifier { get; set; }

        [JsonProperty("creationDate")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// URL para onde o cliente deve ser redirecionado no PagTesouro
        /// </summary>
        [JsonProperty("paymentUrl")]
        public string PaymentUrl { get; set; }

        /// <summary>
        /// State is an object with its own code, date and description, not a plain string.
        /// </summary>
        [JsonProperty("state")]
        public PagTesouroState State{ get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }

    }

    public class PagTesouroState {

        [JsonProperty("stateCode")]
        public string Codigo { get; set; }

        /// <summary>
        /// DateTime is not nullable, so a missing stateDate leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("stateDate")]
        public DateTime DataSituacao { get; set; }

        [JsonProperty("stateDescription")]
        public string Descricao { get; set; }
    }


}
