using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Class utilizada para calculo de investimento do Tesouro Direito
    /// </summary>
    public class CalculoRendaMais
    {
        /// <summary>
        /// Wraps the request under "calculation" to give the expected JSON shape.
        /// </summary>
        [JsonProperty("calculation")]
        public CalculoRendaMaisRequest Calculo { get; set; }

        public CalculoRendaMais()
        {
                
        }

        public CalculoRendaMais(CalculoRendaMaisRequest calculoRequest)
        {
            Calculo = calculoRequest;
        }
    }
}
