using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Base simulation body, extended by SimulationAdvancedRequest.
    /// </summary>
    public class SimulationRequest
    {
        /// <summary>
        /// Título de investimento para simulação
        /// </summary>
        [JsonProperty("TrsrBd")]
        public SimulationRequestTitulo Titulo { get; set; }

        /// <summary>
        /// Detalhes de simulação apresentados no resultado
        /// </summary>
        [JsonProperty("Smltn")]
        public SimulationRequestSimulation Simulacao { get; set; }
    }



    /// <summary>
    /// The amounts are nullable, so an unset amount serializes as null rather than 0. The type
    /// codes are strings here, unlike the int codes used in scheduling.
    /// </summary>
    public class SimulationRequestSimulation
    {
        /// <summary>
        /// Valor bruto da retirada do investimento
        /// </summary>
        [JsonProperty("grssRedAmt")]
        public double? ValorBrutoResgate { get; set; }

        /// <summary>
        /// Valor inicial do investimento
        /// </summary>
        [JsonProperty("invdInitlVal")]
        public double? ValorInicial { get; set; }

        /// <summary>
        /// Valor mensal do aporte do investimento
        /// </summary>
        [JsonProperty("mnthlyCntrbtnAmt")]
        public double? ValorAporteMensal { get; set; }

        /// <summary>
        /// Tipo de aplicacao da simulacao
        /// </summary>
        [JsonProperty("tpCd")]
        public string TipoAplicacao { get; set; }

        /// <summary>
        /// Tipo da simulacao
        /// </summary>
        [JsonProperty("oprnTp")]
        public string TipoSimulacao { get; set; }
    }

    /// <summary>
    /// The maturity date is a string sent exactly as given, with no date formatting applied.
    /// </summary>
    public class SimulationRequestTitulo
    {
        /// <summary>
        /// Código do título de investimento
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }

        /// <summary>
        /// Nome do título de investimento
        /// </summary>
        [JsonProperty("nm")]
        public string Nome { get; set; }

        /// <summary>
        /// Data de vencimento do título de investimento
        /// </summary>
        [JsonProperty("mtrtyDt")]
        public string DataVencimento { get; set; }

        /// <summary>
        /// Taxa prefixada do título de investimento
        /// </summary>
        [JsonProperty("proftBdFee")]
        public double RentabilidadePrefixadaTitulo { get; set; }

        /// <summary>
        /// Newtonsoft calls this method by its ShouldSerialize name convention. A zero or negative
        /// rate is left out of the JSON: 0 omits proftBdFee, while 5.2 sends it.
        /// </summary>
        public bool ShouldSerializeRentabilidadePrefixadaTitulo()
        {
            return RentabilidadePrefixadaTitulo > 0;
        }
    }
}
