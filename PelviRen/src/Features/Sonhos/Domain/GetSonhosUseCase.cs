/*
 * Fetches dreams through ISonhosRepository, passes the response to the base class's
 * ProcessarResposta, and then returns that same object to the caller.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public class GetSonhosUseCase : TDBaseUseCase, IGetSonhosUseCase
    {
        private readonly ISonhosRepository _sonhosRepository;

        public GetSonhosUseCase(ISonhosRepository sonhosRepository, ITelemetria telemetria) : base(telemetria)
        {
            _sonhosRepository = sonhosRepository;
        }


        public async Task<Models.Servicos.InvestorDreamGetResponse> GetSonhos(bool listarTitulosSonho, long? codigoSonho = null)
        {
            var response = await _sonhosRepository.GetSonhos(listarTitulosSonho, codigoSonho);
            // Runs only after the await completes, so a repository exception skips it.
            ProcessarResposta(response);

            return response;
        }
    }
}
