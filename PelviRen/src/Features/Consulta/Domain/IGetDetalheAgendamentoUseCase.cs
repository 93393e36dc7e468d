/*
 * Fetches one schedule's details by its type code and protocol number.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IGetDetalheAgendamentoUseCase
    {
        Task<SchedulingDetailResponse> GetDetalheAgendamento(int cdTipoAgendamento, int numeroProtocolo);
    }
}
