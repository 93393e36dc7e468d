/*
 * Request body for emailing a simulation, built from the SendMail/SendEmail variants of the
 * simulation types; it uses every JSON key of SimulationSendEmailRequest plus a single title under
 * "TrsrBd", and reuses that class's email block.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class SimulationSentEmailRequest
    {
        [JsonProperty("TrsrBdQtnList")]
        public List<TituloCotacaoSimulacaoSendMail> ListaEvolucao { get; set; }

        [JsonProperty("AsstList")]
        public List<SimulacaoProdutoSendMail> ListaSimulacaoAvancadaProdutos { get; set; }

        [JsonProperty("FinIndxsList")]
        public List<SimulacaoIndexadorSendEmail> ListaSimulacaoAvancadaIndexadores { get; set; }

        [JsonProperty("SmltnTrsrBd")]
        public SimulacaoDadosSendEmail DadosSimulacaoAvancada { get; set; }

        [JsonProperty("Smltn")]
        public SimulacaoSendMail Simulacao { get; set; }

        [JsonProperty("TrsrBd")]
        public TituloSendMail Titulo { get; set; }

        [JsonProperty("Email")]
        public SimulationSendEmailRequestEmail DadosEmail { get; set; }

        [JsonProperty("TrsrBdTradgList")]
        public List<ProdutoRentabilidadeSendEmail> ListaRentabilidade { get; set; }

        /// <summary>
        /// Same element type as DadosSimulacaoAvancada, unlike the TituloSimulacao list in
        /// SimulationSendEmailRequest.
        /// </summary>
        [JsonProperty("SmltnTrsrBdList")]
        public List<SimulacaoDadosSendEmail> ListaTitulosSimulacao { get; set; }
    }
}
