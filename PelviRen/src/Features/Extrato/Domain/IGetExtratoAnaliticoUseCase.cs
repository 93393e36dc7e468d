/*
 * Fetches the analytical statement for one CPF, year-month, institution and title; page number and
 * page size are optional and null by default.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Extrato.Domain
{
    public interface IGetExtratoAnaliticoUseCase
    {
        Task<InvestorAnalyticalInvestmentReportResponse> GetExtratoAnalitico(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null);
    }
}
