using Newtonsoft.Json;
using PelviRen.ValueObjects;

namespace PelviRen.Models
{
    /// <summary>
    /// Class utilizada para calculo de investimento do Tesouro Direito
    /// </summary>
    public class CalculoRendaMaisRequest
    {
        /// <summary>
        /// Objeto que contem a identificação do investidor que está usando o App
        /// </summary>
        [JsonProperty("investor")]
        public Investidor Investidor { get; set; }

        /// <summary>
        /// Objeto que contem dados do agente de custódia
        /// </summary>
        [JsonProperty("participant")]
        public Participante Participante { get; set; }

        /// <summary>
        /// Dados do titulo público utilizando para calculo de valor de investimento
        /// </summary>
        [JsonProperty("treasuryBond")]
        public TituloPublico Titulo { get; set; }

        /// <summary>
        /// Investment estimate sent along with the investor, participant and bond for the
        /// calculation.
        /// </summary>
        [JsonProperty("estimation")]
        public EstimativaRendaMais Estimativa { get; set; }
    }
}
