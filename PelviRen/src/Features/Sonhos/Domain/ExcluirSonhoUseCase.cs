/*
 * Deletes a dream by its numeric code: the repository's ExcluirSonho is awaited, the reply goes
 * through the base class's ProcessarResposta, and that same reply is returned.
 */
#pragma warning disable 1591
using System.Threading.Tasks;
using PelviRen.Features.Sonhos.Views;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Domain
{
    public class ExcluirSonhoUseCase : TDBaseUseCase, IExcluirSonhoUseCase
    {
        private readonly ISonhosRepository _sonhosRepository;

        /// <summary>
        /// The telemetry goes to the base class, and the repository is kept for each later deletion
        /// call.
        /// </summary>
        public ExcluirSonhoUseCase(ISonhosRepository sonhosRepository, ITelemetria telemetria) : base(telemetria)
        {
            _sonhosRepository = sonhosRepository;
        }

        public async Task<InvestorDreamDeleteResponse> ExcluirSonho(long codigoSonho)
        {
            var response = await _sonhosRepository.ExcluirSonho(codigoSonho);

            ProcessarResposta(response);

            return response;
        }
    }
}
