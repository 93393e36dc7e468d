/*
 * Fetches a page of schedulings from the repository, using an optional filter and optional page
 * number and page size. It passes the result to the inherited ProcessarResposta and then returns
 * it.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class ConsultarAgendamentoUseCase : TDBaseUseCase, IConsultarAgendamentoUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        public ConsultarAgendamentoUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        /// <summary>
        /// All three arguments may be null; they are forwarded as they are, so defaults for paging
        /// are applied further down, not in this class.
        /// </summary>
        public async Task<SchedulingGetResponse> ConsultarAgendamento(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            var response = await _consultaRepository.ConsultarAgendamento(filtro, numeroDaPagina, numeroItensPorPagina);
            // Applied to the response before the return, so the caller sees the object only after
            // the base class has handled it.
            ProcessarResposta(response);
            return response;
        }
    }
}
