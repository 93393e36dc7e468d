/*
 * Advisor coupon step: forwards the chosen term and return to the repository, runs the inherited
 * ProcessarResposta on the reply and returns the same object.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Advisor, third question: with or without semiannual coupons.
    /// </summary>
    public class GetCupomInvestimentoOrientadorUseCase : TDBaseUseCase, IGetCupomInvestimentoOrientadorUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetCupomInvestimentoOrientadorUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<CouponPaymentResponse> GetCupomInvestimentoOrientador(string prazo, string remuneracao)
        {
            var response = await _simuladorRepository.GetCupomInvestimentoOrientador(prazo, remuneracao);
            // Runs whatever SucessoChamadaHTTP says, unlike GetDatasAgendamentoUseCase, so the
            // base class also receives failed calls.
            ProcessarResposta(response);
            return response;
        }
    }
}
