/*
 * Reads the investor's saved calculations as a list inside the wrapped B3 response, with no
 * arguments, because the repository call takes none. The response is passed to the inherited
 * ProcessarResposta first, and then the same object is returned, so an empty list reaches the
 * caller like any other.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// The investor's saved retirement calculations.
    /// </summary>
    public class ConsultarCalculosSalvosUsecase : TDBaseUseCase, IConsultarCalculosSalvosUsecase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public ConsultarCalculosSalvosUsecase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvos()
        {
            var response = await _rendaMaisRepository.ConsultarCalculosSalvos();
            ProcessarResposta(response);
            return response;
        }
    }
}
