/*
 * Async repository call that returns the custody agents response.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Cadastro.GovBr.Data
{
    public interface IAgenteDeCustodiaRepository
    {
        Task<AgentesDeCustodiaResponse> GetAgentesDeCustodia();
    }
}
