/*
 * Declares one asynchronous call that takes a Sonho and returns an InvestorDreamPostResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public interface IIncluirSonhoUseCase
    {
        Task<InvestorDreamPostResponse> IncluirSonho(Sonho sonho);
    }
}
