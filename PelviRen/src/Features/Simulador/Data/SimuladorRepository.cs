/*
 * Implements ISimuladorRepository as a pass-through. Each method awaits the matching IServicoB3
 * call with its arguments unchanged and returns the result as is. Nothing is inspected or caught
 * here; the Domain use cases run ProcessarResposta on what comes back, and service exceptions
 * reach them untouched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Data
{
    /// <summary>
    /// Forwards each call to IServicoB3 unchanged; the use cases check the responses.
    /// </summary>
    public class SimuladorRepository : ISimuladorRepository
    {
        /// <summary>
        /// This is the sole dependency, shared by every method; the class keeps no other state.
        /// </summary>
        private readonly IServicoB3 _servicoB3;

        public SimuladorRepository(IServicoB3 servicoB3)
        {
            _servicoB3 = servicoB3;
        }

        /// <summary>
        /// Because each method is async, an exception thrown by the service call surfaces when the
        /// returned task is awaited.
        /// </summary>
        public async Task<TreasuryBondsSimulatorResponse> GetTitulosSimulador()
        {
            return await _servicoB3.BuscarTitulosSimuladorAsync();
        }

        /// <summary>
        /// Every bond, whatever the transaction type. The service throws on a failed call.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> GetTitulosGerais()
        {
            return await _servicoB3.ObterTitulosAsync();
        }

        /// <summary>
        /// tipoAplicacao and tipoSimulacao reach the service as given, and the amount strings stay
        /// unparsed.
        /// </summary>
        public async Task<SimulationResponse> Simular(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao)
        {
            return await _servicoB3.SimularAsync(codigoTitulo, valorAporteMensal, valorBrutoResgate, valorInicial, tipoAplicacao, tipoSimulacao);
        }

        public async Task<SimulationResponse> Simular(SimulacaoPadrao titulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial,
                                                      DadosSimulacaoPadrao simulacaoPadrao, List<SimulacaoIndexador> indexadores, List<SimulacaoProduto> produtos,
                                                      string tipoAplicacao, string tipoSimulacao)
        {
            // Indexer and product lists are forwarded as the same references, not copied here.
            return await _servicoB3.SimularAsync(titulo, valorAporteMensal, valorBrutoResgate, valorInicial, simulacaoPadrao, indexadores, produtos, tipoAplicacao, tipoSimulacao);
        }

        public async Task<AdvancedSimulationDataResponse> GetDadosSimulacaoAvancada(int codigoTitulo)
        {
            // The advanced data is fetched per bond code, and any unknown code is left for the
            // service to answer.
            return await _servicoB3.ObterDadosSimulacaoAvancada(codigoTitulo);
        }

        public async Task<DeadlineSimulationResponse> GetPrazosInvestimento()
        {
            return await _servicoB3.ObterPrazosInvestimentoOrientadorAsync();
        }

        public async Task<RemunerationResponse> GetRemuneracaoOrientador(string prazo)
        {
            // prazo is the term chosen in the advisor's first step.
            return await _servicoB3.ObterRemuneracaoOrientadorAsync(prazo);
        }

        public async Task<CouponPaymentResponse> GetCupomInvestimentoOrientador(string prazo, string remuneracao)
        {
            // prazo and remuneracao repeat the earlier answers, so the coupon options depend on
            // both.
            return await _servicoB3.ObterPagamentoCupomOrientadorAsync(prazo, remuneracao);
        }

        public async Task<InvestmentAdvisorResponse> GetTitulosOrientador(string prazo, string remuneracao, bool cupom)
        {
            // Forwards all three advisor answers, with cupom as a bool.
            return await _servicoB3.ObterTitulosOrientadorAsync(prazo, remuneracao, cupom);
        }

        public async Task<SimulationSendEmailResponse> EnviarEmailSimulacao(string emailDestino, SimulationResponse simulacao)
        {
            // The recipient address goes through without any format check here.
            return await _servicoB3.EnviarEmailSimulacaoAsync(emailDestino, simulacao);
        }
    }
}
