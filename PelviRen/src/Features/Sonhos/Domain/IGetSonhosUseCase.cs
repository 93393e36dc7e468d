using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public interface IGetSonhosUseCase
    {
        /// <summary>
        /// Callers pass these by name (SonhoEdicaoViewModel). A null sonhoCodigo lists every goal.
        /// </summary>
        Task<InvestorDreamGetResponse> GetSonhos(bool atualizaRentabilidadeTitulos, long? sonhoCodigo = null);
    }
}
