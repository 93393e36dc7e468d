using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    /// <summary>
    /// Savings goals of the investor and the bonds that can back them.
    /// </summary>
    public interface ISonhosRepository
    {
        /// <summary>
        /// A null codigoSonho lists every goal.
        /// </summary>
        Task<InvestorDreamGetResponse> GetSonhos(bool listarTitulosSonho, long? codigoSonho = null);

        Task<InvestorDreamDeleteResponse> ExcluirSonho(long codigoSonho);

        Task<DreamAvailableBondsResponse> GetTitulosDisponiveisParaSonho();

        Task<InvestorDreamPutResponse> AlterarSonho(Sonho sonho);

        Task<InvestorDreamPostResponse> IncluirSonho(Sonho sonho);
    }
}
