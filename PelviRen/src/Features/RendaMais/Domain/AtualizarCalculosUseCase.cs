/*
 * Updates a saved calculation by handing the CalculoRendaMais straight to
 * IRendaMaisRepository.AtualizarCalculos. The wrapped response goes through the inherited
 * ProcessarResposta, and then that same object is returned. Nothing is validated or reshaped here;
 * the repository and telemetria come in through the constructor.
 */
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// Updates a saved retirement calculation.
    /// </summary>
    public class AtualizarCalculosUseCase : TDBaseUseCase, IAtualizarCalculosUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public AtualizarCalculosUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculos(CalculoRendaMais calculo)
        {
            var response = await _rendaMaisRepository.AtualizarCalculos(calculo);
            ProcessarResposta(response);
            return response;
        }
    }
}
