/*
 * Reads the confirmation reply, whose "Dvc" section carries the certificate string under "cert"
 * next to the inherited business status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class CryptoKeyConfirmationResponse : BaseB3Response
    {
        [JsonProperty("Dvc")]
        public CryptoKeyConfirmationResponseDadosCertificado CryptoKeyConfirmationResponseDadosCertificado { get; set; }
    }

    public class CryptoKeyConfirmationResponseDadosCertificado
    {
        [JsonProperty("cert")]
        public string Certificado { get; set; }
    }
}
