/*
 * Fetches the full bond list with market data, runs the inherited ProcessarResposta on the reply
 * and returns it to the caller.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Every bond with its market data, for the simulator and the advisor's results.
    /// </summary>
    public class GetTitulosGeraisUseCase : TDBaseUseCase, IGetTitulosGeraisUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetTitulosGeraisUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<TreasuryBondsInfoResponse> GetTitulosGerais()
        {
            // The repository's comment says a failed call throws in the service, so an exception
            // can skip ProcessarResposta entirely.
            var response = await _simuladorRepository.GetTitulosGerais();
            ProcessarResposta(response);
            return response;
        }
    }
}
