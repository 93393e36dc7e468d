/*
 * Contract for reading every saved calculation at once; the list arrives inside the wrapped B3
 * response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface IConsultarCalculosSalvosUsecase
    {
        Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvos();
    }
}
