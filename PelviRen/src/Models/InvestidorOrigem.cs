using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Classe que representa o investidor o qual remeteu a ordem de transferência.
    /// </summary>
    public class InvestidorOrigem
    {
        /// <summary>
        /// Nome do investidor origem.
        /// </summary>
        [JsonProperty("nm")]
        public string Nome { get; set; }
    }
}
