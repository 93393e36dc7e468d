/*
 * Advisor second step: fetches the kinds of return for the term picked in the first step, then
 * applies ProcessarResposta and returns the same object.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Advisor, second question: the kinds of return open for the chosen term.
    /// </summary>
    public class GetRemuneracaoOrientadorUseCase : TDBaseUseCase, IGetRemuneracaoOrientadorUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetRemuneracaoOrientadorUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<RemunerationResponse> GetRemuneracaoOrientador(string prazo)
        {
            var response = await _simuladorRepository.GetRemuneracaoOrientador(prazo);
            // There is no SucessoChamadaHTTP check, so failed calls also go through
            // ProcessarResposta.
            ProcessarResposta(response);
            return response;
        }
    }
}
