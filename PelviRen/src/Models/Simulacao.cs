using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class Simulacao
    {
        /// <summary>
        /// The application kinds and the simulation kinds both use "A", so compare each only
        /// against constants of its own kind.
        /// </summary>
        public const string TP_APLICACAO_APORTES_MENSAIS = "A";
        public const string TP_APLICACAO_UNICA = "U";

        public const string TP_SIMULACAO_APLICACAO = "A";
        public const string TP_SIMULACAO_RESGATE = "R";

        /// <summary>
        /// Série de títulos de dratadex disponível para compra ou resgate.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public SimulacaoPadrao Titulo { get; set; }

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
        /// Valor investido inicial formatado.
        /// </summary>
        [JsonIgnore]
        public string ValorInicialInvestidoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorInicialInvestido, 2);

        /// <summary>
        /// Valor Total Investido formatado.
        /// </summary>
        [JsonIgnore]
        public string ValorTotalInvestidoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorTotalInvestido, 2);
        
        /// <summary>
        /// Valor bruto para resgate formatado.
        /// </summary>
        [JsonIgnore]
        public string ValorResgateBrutoPretendidoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorResgateBrutoPretendido, 2);

        /// <summary>
        /// Valor aporte mensal formatado.
        /// </summary>
        [JsonIgnore]
        public string ValorAporteMensalFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorAporteMensal, 2);
    }
}
