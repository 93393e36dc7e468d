using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public interface IGetTitulosInvestirUseCase
    {
        /// <summary>
        /// Bonds open for the transaction type, filtered by bond type (9999 = all).
        /// </summary>
        Task<TreasuryBondsInfoResponse> GetTitulosInvestir(int cdTipoTransacao, int cdTipoTitulo);
    }
}
