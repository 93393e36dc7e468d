/*
 * Updates a dream: the given Sonho goes to the repository's AlterarSonho, and the reply is passed
 * to the base class's ProcessarResposta before being returned.
 */
#pragma warning disable 1591
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public class EditarSonhoUseCase : TDBaseUseCase, IEditarSonhoUseCase
    {
        private readonly ISonhosRepository _sonhosRepository;

        public EditarSonhoUseCase(ISonhosRepository sonhosRepository, ITelemetria telemetria) : base(telemetria)
        {
            _sonhosRepository = sonhosRepository;
        }

        public async Task<InvestorDreamPutResponse> EditarSonho(Sonho sonho)
        {
            var response = await _sonhosRepository.AlterarSonho(sonho);

            // This runs before the return, so whatever it does to the response takes effect before
            // the caller sees it.
            ProcessarResposta(response);

            return response;
        }
    }
}
