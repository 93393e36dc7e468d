/*
 * Contract for saving a Renda+ calculation; SalvarCalculosUseCase forwards it to the repository.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface ISalvarCalculosUseCase
    {
        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculos(CalculoRendaMais calculo);
    }
}
