/*
 * Fetches the analytical statement for a CPF, year-month, institution and title, with optional
 * paging, plus the profitability curve for one title. The curve call takes its quantity, dates and
 * rate as strings.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Extrato.Data
{
    public interface IExtratoRepository
    {
        Task<InvestorAnalyticalInvestmentReportResponse> GetExtratoAnalitico(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null);

        Task<BaseB3OpenBankingResponse<CurvaTitulo>> GetDadosGraficoRentabilidadeTitulo(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada);
    }
}
