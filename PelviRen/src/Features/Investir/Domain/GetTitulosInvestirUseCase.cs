/*
 * Fetches bond information for the given transaction-type and bond-type codes through the
 * repository, then routes the response through ProcessarResposta before returning it.
 */
using System.Threading.Tasks;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public class GetTitulosInvestirUseCase : TDBaseUseCase, IGetTitulosInvestirUseCase
    {
        readonly IInvestirRepository _investirRepository;

        public GetTitulosInvestirUseCase(IInvestirRepository investirRepository, ITelemetria telemetria) : base(telemetria)
        {
            _investirRepository = investirRepository;
        }

        public async Task<TreasuryBondsInfoResponse> GetTitulosInvestir(int cdTipoTransacao, int cdTipoTitulo)
        {
            var response = await _investirRepository.GetTitulosInvestir(cdTipoTransacao, cdTipoTitulo);

            // The same call ends every use case in this feature, which keeps their response
            // handling in the base class.
            ProcessarResposta(response);

            return response;
        }
    }
}
