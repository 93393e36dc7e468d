/*
 * Use-case form of the consolidated statement query; the institution code may be left out and is
 * then null.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Inicio.Domain
{
    public interface IGetExtratoConsolidadoUseCase
    {
        Task<InvestorConsolidatedInvestmentReportResponse> GetExtratoConsolidado(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null);
    }
}
