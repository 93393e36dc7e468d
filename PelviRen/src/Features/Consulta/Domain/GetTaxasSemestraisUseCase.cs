/*
 * Requests the semiannual rates that match the given filter from the repository. The response is
 * passed to the inherited ProcessarResposta and then returned unchanged to the caller.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class GetTaxasSemestraisUseCase : TDBaseUseCase, IGetTaxasSemestraisUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        public GetTaxasSemestraisUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        /// <summary>
        /// Unlike the paged queries, the filter has no default value, although a null argument is
        /// still forwarded as it is.
        /// </summary>
        public async Task<SemiannualTaxResponse> GetTaxasSemestrais(FiltroConsultaTaxaSemestral filtro)
        {
            var response = await _consultaRepository.GetTaxasSemestrais(filtro);
            // Called after the await, so the base class handles the response before this method
            // returns it.
            ProcessarResposta(response);
            return response;
        }
    }
}
