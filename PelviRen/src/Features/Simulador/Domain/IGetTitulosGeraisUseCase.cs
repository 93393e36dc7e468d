/*
 * Declares one parameterless asynchronous call that yields a TreasuryBondsInfoResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IGetTitulosGeraisUseCase
    {
        Task<TreasuryBondsInfoResponse> GetTitulosGerais();
    }
}
