using System.Threading.Tasks;
using PelviRen.Models.Servicos;

// In the Views namespace: SonhoDetalheViewModel, its only caller, sees it there without a using,
// and ExcluirSonhoUseCase imports it from there.
namespace PelviRen.Features.Sonhos.Views
{
    public interface IExcluirSonhoUseCase
    {
        Task<InvestorDreamDeleteResponse> ExcluirSonho(long codigoSonho);
    }
}
