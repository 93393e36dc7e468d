/*
 * A response that adds the "calculation" object to the shared response base.
 */
using Newtonsoft.Json;
using PelviRen.Models.Servicos;

namespace PelviRen.ValueObjects
{
    public class SimulacaoRendaMaisResponse : BaseB3OpenBankingResponse
    {
        /// <summary>
        /// Newtonsoft fills the private setter because of JsonProperty, after creating the object
        /// with the parameterless constructor.
        /// </summary>
        [JsonProperty("calculation")]
        public CalculoSimulacaoRendaMais Calculo { get; private set; }

        public SimulacaoRendaMaisResponse()
        {
        }

        public SimulacaoRendaMaisResponse(CalculoSimulacaoRendaMais calculo)
        {
            Calculo = calculo;
        }
    }
}
