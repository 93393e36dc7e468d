/*
 * Shapes the advanced simulation reply: the bond, its standard simulation data, and the lists of
 * indexers and products, each read from short JSON keys next to the inherited business status.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class AdvancedSimulationDataResponse : BaseB3Response
    {
        [JsonProperty("TrsrBd")]
        public SimulacaoPadrao Titulo { get; set; }

        [JsonProperty("SmltnTrsrBd")]
        public DadosSimulacaoPadrao SimulacaoPadrao { get; set; }

        [JsonProperty("FinIndxsList")]
        public List<SimulacaoIndexador> ListaSimulacaoAvancadaIndexadores { get; set; }

        [JsonProperty("AsstList")]
        public List<SimulacaoProduto> ListaSimulacaoAvancadaProdutos { get; set; }
    }
}
