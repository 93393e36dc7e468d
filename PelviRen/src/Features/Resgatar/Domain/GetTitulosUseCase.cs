/*
 * Exposes the inherited investment-flow bond query through IGetTitulosUseCase. Both overloads
 * return the base class's GetTitulosInvestir task directly.
 */
using System.Threading.Tasks;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    /// <summary>
    /// The buy flow's bond listing under the redemption screens' names.
    /// </summary>
    public class GetTitulosUseCase : GetTitulosInvestirUseCase, IGetTitulosUseCase
    {
        public GetTitulosUseCase(IResgatarRepository resgatarRepository, ITelemetria telemetria) : base(resgatarRepository, telemetria)
        {
        }

        public Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao, int cdTipoTitulo)
        {
            return GetTitulosInvestir(cdTipoTransacao, cdTipoTitulo);
        }

        public Task<TreasuryBondsInfoResponse> GetTitulos(GetTitulosModalidadesEnum modalidade)
        {
            // The transaction type is fixed to TipoTransacao.RESGATAR, and the enum's integer
            // value is sent as the bond-type code, so the enum's numbers must match the service's
            // codes.
            return GetTitulosInvestir(TipoTransacao.RESGATAR, (int)modalidade);
        }
    }
}
