/*
 * Reads the investor's registration data from the "Invstr" key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class CryptoKeyRequestResponse : BaseB3Response
    {
        [JsonProperty("Invstr")]
        public DadosCadastrais DadosCadastrais { get; set; }
    }
}
