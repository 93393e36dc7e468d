/*
 * Requests the analytical investment statement for a CPF, position month, institution and title
 * through the repository. It then runs the response through the inherited ProcessarResposta before
 * returning it.
 */
using System.Threading.Tasks;
using PelviRen.Features.Extrato.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Extrato.Domain
{
    public class GetExtratoAnaliticoUseCase : TDBaseUseCase, IGetExtratoAnaliticoUseCase
    {
        private readonly IExtratoRepository _extratoRepository;

        public GetExtratoAnaliticoUseCase(IExtratoRepository extratoRepository, ITelemetria telemetria) : base(telemetria)
        {
            _extratoRepository = extratoRepository;
        }

        /// <summary>
        /// Null paging arguments are forwarded as null through the repository to the service.
        /// </summary>
        public async Task<InvestorAnalyticalInvestmentReportResponse> GetExtratoAnalitico(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina=null, int? numeroItensPorPagina=null)
        {
            var _response = await _extratoRepository.GetExtratoAnalitico(cpf, anoMesPosicao, codigoInstituicaoFinanceira, codigoTitulo, numeroDaPagina, numeroItensPorPagina);
            // Called before returning, so an exception here replaces the response for the caller.
            ProcessarResposta(_response);
            return _response;
        }
    }
}
