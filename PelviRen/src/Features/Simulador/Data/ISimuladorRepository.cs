/*
 * Declares the simulator's data calls. They cover bond lists, two simulation overloads, a bond's
 * advanced assumptions, the advisor's three steps and e-mailing a result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Data
{
    /// <summary>
    /// Bonds, simulations and the advisor's questions (term, return, coupon).
    /// </summary>
    public interface ISimuladorRepository
    {
        Task<TreasuryBondsSimulatorResponse> GetTitulosSimulador();

        Task<TreasuryBondsInfoResponse> GetTitulosGerais();

        /// <summary>
        /// Money amounts and both type fields travel as strings; this layer does not parse or
        /// validate them.
        /// </summary>
        Task<SimulationResponse> Simular(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao);

        /// <summary>
        /// This overload is the advanced simulation, carrying the standard data, indexers and
        /// comparison products alongside the amounts.
        /// </summary>
        Task<SimulationResponse> Simular(SimulacaoPadrao titulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial,
                                         DadosSimulacaoPadrao simulacaoPadrao, List<SimulacaoIndexador> indexadores, List<SimulacaoProduto> produtos,
                                         string tipoAplicacao, string tipoSimulacao);

        Task<AdvancedSimulationDataResponse> GetDadosSimulacaoAvancada(int codigoTitulo);

        Task<DeadlineSimulationResponse> GetPrazosInvestimento();

        /// <summary>
        /// The advisor steps build on each other: term, then term and return, then both plus the
        /// coupon flag.
        /// </summary>
        Task<RemunerationResponse> GetRemuneracaoOrientador(string prazo);

        Task<CouponPaymentResponse> GetCupomInvestimentoOrientador(string prazo, string remuneracao);

        Task<InvestmentAdvisorResponse> GetTitulosOrientador(string prazo, string remuneracao, bool cupom);

        /// <summary>
        /// The whole SimulationResponse is passed, so the e-mail is built from an already obtained
        /// simulation.
        /// </summary>
        Task<SimulationSendEmailResponse> EnviarEmailSimulacao(string emailDestino, SimulationResponse simulacao);
    }
}
