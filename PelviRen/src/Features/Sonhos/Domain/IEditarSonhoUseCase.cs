/*
 * Declares one asynchronous call that takes a Sonho and returns an InvestorDreamPutResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public interface IEditarSonhoUseCase
    {
        Task<InvestorDreamPutResponse> EditarSonho(Sonho sonho);
    }
}
