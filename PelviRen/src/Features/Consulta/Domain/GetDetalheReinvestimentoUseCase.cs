/*
 * Obtains the detail of one reinvestment from its protocol number alone, unlike the other detail
 * lookups, which also take a type code. The response goes to the inherited ProcessarResposta and
 * is then returned.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class GetDetalheReinvestimentoUseCase : TDBaseUseCase, IGetDetalheReinvestimentoUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        /// <summary>
        /// The telemetry instance is forwarded to TDBaseUseCase; only the repository is kept here.
        /// </summary>
        public GetDetalheReinvestimentoUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        public async Task<ReinvestimentDetailResponse> GetDetalheReinvestimento(int numeroProtocolo)
        {
            var response = await _consultaRepository.GetDetalheReinvestimento(numeroProtocolo);
            // Runs only when the awaited call completes without an exception, and before the
            // caller receives the response.
            ProcessarResposta(response);
            return response;
        }
    }
}
