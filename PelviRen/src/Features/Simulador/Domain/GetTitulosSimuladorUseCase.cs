/*
 * Fetches the bonds offered by the simulator, passes the reply through the inherited
 * ProcessarResposta and returns it.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Bonds offered by the simulator.
    /// </summary>
    public class GetTitulosSimuladorUseCase : TDBaseUseCase, IGetTitulosSimuladorUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetTitulosSimuladorUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<TreasuryBondsSimulatorResponse> GetTitulosSimulador()
        {
            var response = await _simuladorRepository.GetTitulosSimulador();
            // There is no success check first, so ProcessarResposta handles failed calls as well.
            ProcessarResposta(response);
            return response;
        }
    }
}
