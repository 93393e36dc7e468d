/*
 * Shapes the request for a device certificate: the investor's CPF and password go under "Invstr",
 * and the app's device id and a certificate signing request go under "Dvc".
 */
using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    public class CryptoKeyRequestRequest
    {
        [JsonProperty("Invstr")]
        public CryptoKeyRequestRequestDadosUsuario CryptoKeyRequestRequestDadosUsuario { get; set; }

        [JsonProperty("Dvc")]
        public CryptoKeyRequestRequestDadosParametrosGeracaoCertificado CryptoKeyRequestRequestDadosParametrosGeracaoCertificado { get; set; }
    }

    public class CryptoKeyRequestRequestDadosUsuario
    {
        [JsonProperty("nm")]
        public string Cpf { get; set; }

        [JsonProperty("pssd")]
        public string Senha { get; set; }
    }

    public class CryptoKeyRequestRequestDadosParametrosGeracaoCertificado
    {
        [JsonProperty("dvcId")]
        public string IdUnicoAppNoDispositivo { get; set; }

        /// <summary>
        /// The signing request is sent as PEM text under the "certSgngReq" key.
        /// </summary>
        [JsonProperty("certSgngReq")]
        public string CSRFormatoPEM { get; set; }
    }
}
