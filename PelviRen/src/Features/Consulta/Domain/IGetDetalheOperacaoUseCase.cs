/*
 * Fetches one operation's details by its type code and protocol number.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IGetDetalheOperacaoUseCase
    {
        Task<OperationDetailResponse> GetDetalheOperacao(int cdTipoOperacao, int numeroProtocolo);
    }
}
