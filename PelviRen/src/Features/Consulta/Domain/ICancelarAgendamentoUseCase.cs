/*
 * Cancels a schedule identified by its type code and protocol number.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface ICancelarAgendamentoUseCase
    {
        Task<SchedulingDeleteResponse> CancelarAgendamento(int cdTipoAgendamento, int numeroProtocolo);
    }
}
