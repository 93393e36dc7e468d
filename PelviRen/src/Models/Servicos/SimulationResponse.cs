using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Uses the same keys as SimulationSendEmailRequest, and most members have the same types, so
    /// results line up member by member.
    /// </summary>
    public class SimulationResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes da simulação realizada
        /// </summary>
        [JsonProperty("Smltn")]
        public Simulacao Simulacao { get; set; }

        /// <summary>
        /// Detalhes dos títulos de investimentos utilizados na simulação realizada
        /// </summary>
        [JsonProperty("SmltnTrsrBdList")]
        public List<TituloSimulacao> ListaTitulosSimulacao { get; set; }

        /// <summary>
        /// Lista de cotações dos títulos de investimentos utilizados na simulação realizada
        /// </summary>
        [JsonProperty("TrsrBdQtnList")]
        public List<TituloCotacaoSimulacao> ListaEvolucao { get; set; }

        /// <summary>
        /// TrsrBdTradgList, AsstList, FinIndxsList and SmltnTrsrBd stay null when their keys are
        /// absent.
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<ProdutoRentabilidade> ListaRentabilidade { get; set; }

        [JsonProperty("AsstList")]
        public List<SimulacaoProduto> ListaSimulacaoAvancadaProdutos { get; set; }

        [JsonProperty("FinIndxsList")]
        public List<SimulacaoIndexador> ListaSimulacaoAvancadaIndexadores { get; set; }

        [JsonProperty("SmltnTrsrBd")]
        public SimulacaoDados DadosSimulacaoAvancada { get; set; }
    }
}
