/*
 * Contract for one bond's details, looked up by integer bond code.
 */
using System.Threading.Tasks;
using PelviRen.Models;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IGetDetalhesUseCase
    {
        Task<TituloDetalhesResponse> GetDetalhes(int codigoTitulo);
    }
}
