using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class DocumentoUsuario
    {
        /// <summary>
        /// Cpf do investidor
        /// </summary>
        [JsonProperty("nb")]
        public string Cpf { get; set; }
    }
}
