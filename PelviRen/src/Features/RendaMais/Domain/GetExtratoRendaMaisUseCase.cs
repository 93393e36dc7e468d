/*
 * Loads the consolidated Renda+ statement report through IRendaMaisRepository.GetExtratoRendaMais,
 * with no arguments. The response passes through the inherited ProcessarResposta and is then
 * returned. RendaMaisViewModel reads its Data.ConsolidatedStatementReportItems as the full list of
 * goals, before it filters them by broker.
 */
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// The investor's Renda+ goals: per bond and broker, the expected and the current income.
    /// </summary>
    public class GetExtratoRendaMaisUseCase : TDBaseUseCase, IGetExtratoRendaMaisUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public GetExtratoRendaMaisUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> GetExtratoRendaMais()
        {
            var response = await _rendaMaisRepository.GetExtratoRendaMais();
            ProcessarResposta(response);
            return response;
        }
    }
}
