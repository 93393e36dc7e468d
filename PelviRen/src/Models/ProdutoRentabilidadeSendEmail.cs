using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Retorna o rendimento líquido do título mais coeficiente.
    /// </summary>
    public class ProdutoRentabilidadeSendEmail
    {
        /// <summary>
        /// Título a calcular.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }

        /// <summary>
        /// Valor bruto do resgate
        /// </summary>
        [JsonProperty("grsAmt")]
        public string ValorBruto { get; set; }

        /// <summary>
        /// Rendimento líquido do resgate
        /// </summary>
        [JsonProperty("netPrb")]
        public double RentabilidadeLiquida { get; set; }
    }
}
