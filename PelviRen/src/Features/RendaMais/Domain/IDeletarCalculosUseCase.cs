/*
 * Contract for deleting a saved calculation, identified only by the bond's integer code.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IDeletarCalculosUseCase
    {
        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculos(int codigoTitulo);
    }
}
