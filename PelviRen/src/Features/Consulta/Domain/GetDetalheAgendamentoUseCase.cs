/*
 * Loads the detail of one scheduling, given its type code and protocol number. It hands the
 * repository's response to the inherited ProcessarResposta and then returns that same object.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class GetDetalheAgendamentoUseCase : TDBaseUseCase, IGetDetalheAgendamentoUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        /// <summary>
        /// Telemetry is given only to the base class; the repository is the single dependency this
        /// class stores.
        /// </summary>
        public GetDetalheAgendamentoUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        public async Task<SchedulingDetailResponse> GetDetalheAgendamento(int cdTipoAgendamento, int numeroProtocolo)
        {
            var response = await _consultaRepository.GetDetalheAgendamento(cdTipoAgendamento, numeroProtocolo);
            // If the repository call throws, this line is skipped and the exception reaches the
            // caller of GetDetalheAgendamento.
            ProcessarResposta(response);
            return response;
        }
    }
}
