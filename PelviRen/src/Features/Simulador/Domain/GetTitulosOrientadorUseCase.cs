/*
 * Advisor final step: sends the three answers to the repository, runs the inherited
 * ProcessarResposta on the reply and returns the same InvestmentAdvisorResponse.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Advisor result: the bonds that fit the three answers.
    /// </summary>
    public class GetTitulosOrientadorUseCase : TDBaseUseCase, IGetTitulosOrientadorUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public GetTitulosOrientadorUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<InvestmentAdvisorResponse> GetTitulosOrientador(string prazo, string remuneracao, bool cupom)
        {
            var response = await _simuladorRepository.GetTitulosOrientador(prazo, remuneracao, cupom);
            // This runs on every reply, including failed ones, before the caller reads the bond
            // list.
            ProcessarResposta(response);
            return response;
        }
    }
}
