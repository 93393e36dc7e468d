/*
 * Fetches reinvestment details by protocol number alone, with no type code.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IGetDetalheReinvestimentoUseCase
    {
        Task<ReinvestimentDetailResponse> GetDetalheReinvestimento(int numeroProtocolo);
    }
}
