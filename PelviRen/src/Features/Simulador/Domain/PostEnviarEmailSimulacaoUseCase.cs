/*
 * Passes the simulation and the destination address to the simulation repository, then runs the
 * reply through the inherited ProcessarResposta before returning it. The repository is the only
 * state; it is set once in the constructor.
 */
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Sends a simulation result to the given e-mail address.
    /// </summary>
    public class PostEnviarEmailSimulacaoUseCase : TDBaseUseCase, IPostEnviarEmailSimulacaoUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public PostEnviarEmailSimulacaoUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<SimulationSendEmailResponse> EnviarEmailSimulacao(string emailDestino, SimulationResponse simulacao)
        {
            var response = await _simuladorRepository.EnviarEmailSimulacao(emailDestino, simulacao);
            // The reply goes through the inherited ProcessarResposta before the caller gets it,
            // and the object returned is that same reply.
            ProcessarResposta(response);
            return response;
        }
    }
}
