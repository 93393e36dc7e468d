using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Same JSON names as Simulacao, without the formatted display properties, for the email
    /// request.
    /// </summary>
    public class SimulacaoSendMail
    {
        /// <summary>
        /// Série de títulos de dratadex disponível para compra ou resgate.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public SimulacaoPadrao Titulo { get; set; }

        /// <summary>
        /// Valor do Aporte Mensal.
        /// </summary>
        [JsonProperty("mnthlyCntrbtnAmt")]
        public double ValorAporteMensal { get; set; }

        /// <summary>
        /// Quantidade Aportes Mensais.
        /// </summary>
        [JsonProperty("mnthlyCntrbtnQty")]
        public double QuantidadeAportesMensais { get; set; }

        /// <summary>
        /// Valor bruto de resgate pretendido.
        /// </summary>
        [JsonProperty("grssRedAmt")]
        public double ValorResgateBrutoPretendido { get; set; }

        /// <summary>
        /// Valor total investido.
        /// </summary>
        [JsonProperty("invdAmt")]
        public double ValorTotalInvestido { get; set; }

        /// <summary>
        /// Valor investido incial.
        /// </summary>
        [JsonProperty("invdInitlVal")]
        public double ValorInicialInvestido { get; set; }
    }
}
