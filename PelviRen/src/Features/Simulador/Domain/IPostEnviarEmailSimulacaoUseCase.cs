/*
 * Declares one asynchronous call that takes emailDestino and a SimulationResponse and returns a
 * SimulationSendEmailResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IPostEnviarEmailSimulacaoUseCase
    {
        Task<SimulationSendEmailResponse> EnviarEmailSimulacao(string emailDestino, SimulationResponse simulacao);
    }
}
