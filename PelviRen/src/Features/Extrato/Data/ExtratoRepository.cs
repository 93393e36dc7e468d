/*
 * Adapts the injected B3 service to the repository interface used by the Extrato use cases. Each
 * method passes its arguments, as received, to the matching asynchronous service call and returns
 * the awaited result.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Extrato.Data
{
    public class ExtratoRepository : IExtratoRepository
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so every call goes to the same service
        /// instance.
        /// </summary>
        private readonly IServicoB3 _servicoB3;

        public ExtratoRepository(IServicoB3 servicoB3) => _servicoB3 = servicoB3;

        /// <summary>
        /// Forwards straight to the TELTATRO service with no checks; validating the response is
        /// left to the use cases that call this.
        /// </summary>
        public async Task<InvestorAnalyticalInvestmentReportResponse> GetExtratoAnalitico(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            return await _servicoB3.ObterExtratoAnaliticoAsync(cpf, anoMesPosicao, codigoInstituicaoFinanceira, codigoTitulo, numeroDaPagina, numeroItensPorPagina);
        }

        /// <summary>
        /// Quantity, dates and contracted rate arrive as strings; this method neither parses nor
        /// checks them before forwarding.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> GetDadosGraficoRentabilidadeTitulo(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada)
        {
            return await _servicoB3.ObterDadosGraficoRentabilidadeTituloAsync(codigoTitulo, qtdTitulo, dtAplicacao, dtPosicao, rentabilidadeContratada);
        }
    }
}
