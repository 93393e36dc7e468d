/*
 * Loads one bond's advanced simulation data through the repository, runs the inherited
 * ProcessarResposta on it and returns that same response.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Standard assumptions (indexers, comparison products) of one bond.
    /// </summary>
    public class GetDadosSimulacaoAvancadaUseCase : TDBaseUseCase, IGetDadosSimulacaoAvancadaUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetDadosSimulacaoAvancadaUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<AdvancedSimulationDataResponse> GetDadosSimulacaoAvancada(int codigoTitulo)
        {
            var response = await _simuladorRepository.GetDadosSimulacaoAvancada(codigoTitulo);
            // There is no success check first, so ProcessarResposta gets failed replies too,
            // before the caller sees them.
            ProcessarResposta(response);
            return response;
        }
    }
}
