/*
 * Asks the repository to cancel a scheduling, identified by its type code and protocol number. The
 * response then goes to the inherited ProcessarResposta before the same object is returned to the
 * caller.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class CancelarAgendamentoUseCase : TDBaseUseCase, ICancelarAgendamentoUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        /// <summary>
        /// The telemetry dependency is only handed to the TDBaseUseCase constructor; this class
        /// keeps just the repository.
        /// </summary>
        public CancelarAgendamentoUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        public async Task<SchedulingDeleteResponse> CancelarAgendamento(int cdTipoAgendamento, int numeroProtocolo)
        {
            var response = await _consultaRepository.CancelarAgendamento(cdTipoAgendamento, numeroProtocolo);
            // Runs only after the await completes, so whatever ProcessarResposta does with the
            // response happens before the caller receives it.
            ProcessarResposta(response);
            return response;
        }
    }
}
