/*
 * Deletes by bond code alone: the int goes to IRendaMaisRepository.DeletarCalculos, and no
 * investor identifier is passed from here. The wrapped response is handed to the inherited
 * ProcessarResposta, and then the same object is returned, so callers read the outcome from it.
 */
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// Deletes a saved retirement calculation (the logged-in investor's one for the bond).
    /// </summary>
    public class DeletarCalculosUseCase : TDBaseUseCase, IDeletarCalculosUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public DeletarCalculosUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculos(int codigoTitulo)
        {
            var response = await _rendaMaisRepository.DeletarCalculos(codigoTitulo);
            ProcessarResposta(response);
            return response;
        }
    }
}
