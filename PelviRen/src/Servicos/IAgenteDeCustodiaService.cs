/*
 * Lists the custody agents inside an AgentesDeCustodiaResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    public interface IAgenteDeCustodiaService
    {
        Task<AgentesDeCustodiaResponse> ObterAgentesDeCustodia();
    }
}
