/*
 * Contract for updating a saved Renda+ calculation; AtualizarCalculosUseCase implements it over
 * the repository.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IAtualizarCalculosUseCase
    {
        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculos(CalculoRendaMais calculo);
    }
}
