using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Classe que representa o investidor o qual recebeu a ordem de transferência.
    /// </summary>
    public class InvestidorDestino
    {
        /// <summary>
        /// Nome do investidor destino.
        /// </summary>
        [JsonProperty("nm")]
        public string Nome { get; set; }
    }
}
