using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Reuses the response model types, so a simulation result can be sent back as returned, with
    /// DadosEmail added under the Email key.
    /// </summary>
    public class SimulationSendEmailRequest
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

        [JsonProperty("TrsrBdTradgList")]
        public List<ProdutoRentabilidade> ListaRentabilidade { get; set; }

        [JsonProperty("AsstList")]
        public List<SimulacaoProduto> ListaSimulacaoAvancadaProdutos { get; set; }

        [JsonProperty("FinIndxsList")]
        public List<SimulacaoIndexador> ListaSimulacaoAvancadaIndexadores { get; set; }

        [JsonProperty("SmltnTrsrBd")]
        public SimulacaoDados DadosSimulacaoAvancada { get; set; }

        [JsonProperty("Email")]
        public SimulationSendEmailRequestEmail DadosEmail { get; set; }
    }

    /// <summary>
    /// Both fields are always serialized; AutorizaReceberInfoEmail is sent as false when not set.
    /// </summary>
    public class SimulationSendEmailRequestEmail
    {
        [JsonProperty("email")]
        public string EmailDestino { get; set; }

        [JsonProperty("athzdRct")]
        public bool AutorizaReceberInfoEmail { get; set; }
    }
}
