/*
 * Shapes the request that confirms a device key: the investor's CPF and password go under
 * "Invstr", and the app's device id and activation code go under "Dvc".
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class CryptoKeyConfirmationRequest
    {
        [JsonProperty("Invstr")]
        public CryptoKeyConfirmationRequestDadosUsuario CryptoKeyConfirmationRequestDadosUsuario { get; set; }

        [JsonProperty("Dvc")]
        public CryptoKeyConfirmationRequestDadosParametrosAtivacao CryptoKeyConfirmationRequestDadosParametrosAtivacao { get; set; }
    }

    public class CryptoKeyConfirmationRequestDadosUsuario
    {
        [JsonProperty("nm")]
        public string Cpf { get; set; }

        [JsonProperty("pssd")]
        public string Senha { get; set; }
    }

    public class CryptoKeyConfirmationRequestDadosParametrosAtivacao
    {
        [JsonProperty("dvcId")]
        public string IdUnicoAppNoDispositivo { get; set; }

        /// <summary>
        /// The activation code travels as "confKey", and the matching response returns the
        /// certificate under "Dvc" and "cert".
        /// </summary>
        [JsonProperty("confKey")]
        public string CodigoAtivacao { get; set; }
    }
}
