/*
 * Fetches the bonds available for dreams through ISonhosRepository, hands the response to the base
 * class's ProcessarResposta, and returns the same object.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public class GetTitulosPorSonhoUseCase : TDBaseUseCase, IGetTitulosPorSonhoUseCase
    {
        private readonly ISonhosRepository _sonhosRepository;

        public GetTitulosPorSonhoUseCase(ISonhosRepository sonhosRepository, ITelemetria telemetria) : base(telemetria)
        {
            _sonhosRepository = sonhosRepository;
        }


        public async Task<Models.Servicos.DreamAvailableBondsResponse> GetTitulos()
        {
            var response = await _sonhosRepository.GetTitulosDisponiveisParaSonho();
            // Skipped if the repository call throws, since it runs only after the await.
            ProcessarResposta(response);

            return response;
        }
    }
}
