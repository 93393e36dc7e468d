/*
 * Advisor first step: fetches the investment terms without arguments, passes the reply to the
 * inherited ProcessarResposta and returns it unchanged.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Advisor, first question: the investment terms.
    /// </summary>
    public class GetPrazosInvestimentoUseCase : TDBaseUseCase, IGetPrazosInvestimentoUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetPrazosInvestimentoUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<DeadlineSimulationResponse> GetPrazosInvestimento()
        {
            var response = await _simuladorRepository.GetPrazosInvestimento();
            // This is called on every reply, including a failed HTTP call.
            ProcessarResposta(response);
            return response;
        }
    }
}
