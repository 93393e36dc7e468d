/*
 * Contract for the Renda+ statement report; it takes no arguments and returns the wrapped report.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IGetExtratoRendaMaisUseCase
    {
        Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> GetExtratoRendaMais();
    }
}
