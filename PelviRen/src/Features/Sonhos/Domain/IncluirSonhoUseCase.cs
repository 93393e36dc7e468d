/*
 * Sends a new dream to ISonhosRepository, hands the response to the base class's
 * ProcessarResposta, and returns it to the caller.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public class IncluirSonhoUseCase : TDBaseUseCase, IIncluirSonhoUseCase
    {
        private readonly ISonhosRepository _sonhosRepository;

        public IncluirSonhoUseCase(ISonhosRepository sonhosRepository, ITelemetria telemetria) : base(telemetria)
        {
            _sonhosRepository = sonhosRepository;
        }


        public async Task<Models.Servicos.InvestorDreamPostResponse> IncluirSonho(Sonho sonho)
        {
            // The Sonho is passed along unchanged; nothing here checks it.
            var response = await _sonhosRepository.IncluirSonho(sonho);
            ProcessarResposta(response);

            return response;
        }
    }
}
