/*
 * Saves a calculation by passing the CalculoRendaMais as received to
 * IRendaMaisRepository.SalvarCalculos. The wrapped response goes through the inherited
 * ProcessarResposta and is then returned. Updating goes through AtualizarCalculosUseCase instead,
 * which has the same shape over a different repository call.
 */
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// Saves a retirement calculation.
    /// </summary>
    public class SalvarCalculosUseCase : TDBaseUseCase, ISalvarCalculosUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public SalvarCalculosUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculos(CalculoRendaMais calculo)
        {
            var response = await _rendaMaisRepository.SalvarCalculos(calculo);
            ProcessarResposta(response);
            return response;
        }
    }
}
