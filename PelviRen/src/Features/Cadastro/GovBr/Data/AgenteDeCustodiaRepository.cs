/*
 * Gives the registration screens the custody agents through the repository interface, which keeps
 * them apart from the service; no state is kept between calls, and each call goes straight to the
 * injected service.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.GovBr.Data
{
    /// <summary>
    /// Forwards to IAgenteDeCustodiaService, which fetches its own client-credentials token.
    /// </summary>
    public class AgenteDeCustodiaRepository : IAgenteDeCustodiaRepository
    {
        private readonly IAgenteDeCustodiaService _agenteDeCustodiaService;

        public AgenteDeCustodiaRepository(IAgenteDeCustodiaService agenteDeCustodiaService)
        {
            _agenteDeCustodiaService = agenteDeCustodiaService;
        }

        /// <summary>
        /// The service's response is returned unchanged, and any exception it throws reaches the
        /// caller.
        /// </summary>
        public async Task<AgentesDeCustodiaResponse> GetAgentesDeCustodia()
        {
            return await _agenteDeCustodiaService.ObterAgentesDeCustodia();
        }
    }
}
