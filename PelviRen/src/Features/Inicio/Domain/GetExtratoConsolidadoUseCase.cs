/*
 * Returns the investor's consolidated position for one "yyyyMM" month. It gets the response from
 * the repository, then passes it to ProcessarResposta from TDBaseUseCase before returning the same
 * object to the caller.
 */
using System.Threading.Tasks;
using PelviRen.Features.Inicio.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Inicio.Domain
{
    /// <summary>
    /// Consolidated position of the investor for one month, checked by ProcessarResposta before it
    /// is returned.
    /// </summary>
    public class GetExtratoConsolidadoUseCase : TDBaseUseCase, IGetExtratoConsolidadoUseCase
    {
        private readonly IInicioRepository _inicioRepository;

        public GetExtratoConsolidadoUseCase(IInicioRepository inicioRepository, ITelemetria telemetria) : base(telemetria)
        {
            _inicioRepository = inicioRepository;
        }

        public async Task<InvestorConsolidatedInvestmentReportResponse> GetExtratoConsolidado(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null)
        {
            var response = await _inicioRepository.GetExtratoConsolidado(cpf, anoMesPosicao, codigoInstituicaoFinanceira);
            // Runs before the caller sees the response. The object is returned unchanged by this
            // method itself.
            ProcessarResposta(response);
            return response;
        }
    }
}
