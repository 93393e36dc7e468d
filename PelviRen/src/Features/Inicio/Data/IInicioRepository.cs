/*
 * Fetches the consolidated statement for a CPF and year-month, with an optional institution code
 * that defaults to null.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Inicio.Data
{
    public interface IInicioRepository
    {
        Task<InvestorConsolidatedInvestmentReportResponse> GetExtratoConsolidado(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null);
    }
}
