using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IGetTitulosRendaMaisUseCase
    {
        /// <summary>
        /// Renda+ bonds open for the transaction type (1 = investment).
        /// </summary>
        Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao);

        /// <summary>
        /// Renda+ bonds as listed for redemption, with the amounts held at each institution.
        /// </summary>
        Task<TreasuryBondsInfoResponse> GetTitulos(GetTitulosModalidadesEnum modalidade);
    }
}
