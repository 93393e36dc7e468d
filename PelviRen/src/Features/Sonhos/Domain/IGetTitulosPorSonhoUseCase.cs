using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public interface IGetTitulosPorSonhoUseCase
    {
        /// <summary>
        /// Bonds of the investor that can be linked to a goal.
        /// </summary>
        Task<DreamAvailableBondsResponse> GetTitulos();
    }
}
