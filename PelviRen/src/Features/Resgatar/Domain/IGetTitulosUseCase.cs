using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public interface IGetTitulosUseCase
    {
        /// <summary>
        /// Bonds for the transaction type (2 = redemption), filtered by bond type.
        /// </summary>
        Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao, int cdTipoTitulo);

        /// <summary>
        /// Redeemable bonds with the amounts held at each institution.
        /// </summary>
        Task<TreasuryBondsInfoResponse> GetTitulos(GetTitulosModalidadesEnum modalidade);
    }
}
