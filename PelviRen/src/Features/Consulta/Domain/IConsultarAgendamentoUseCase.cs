/*
 * Lists schedules; the filter, page number and page size are all optional and default to null.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IConsultarAgendamentoUseCase
    {
        Task<SchedulingGetResponse> ConsultarAgendamento(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null);
    }
}
