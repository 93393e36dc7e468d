/*
 * Advanced simulation request: it adds default simulation data, an index list and a product list,
 * each under its own JSON key, to SimulationRequest's fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class SimulationAdvancedRequest : SimulationRequest
    {
        [JsonProperty("SmltnTrsrBd")]
        public DadosSimulacaoPadrao SimulacaoPadrao { get; set; }

        [JsonProperty("FinIndxsList")]
        public List<SimulacaoIndexador> ListaSimulacaoAvancadaIndexadores { get; set; }

        [JsonProperty("AsstList")]
        public List<SimulacaoProduto> ListaSimulacaoAvancadaProdutos { get; set; }
    }
}
