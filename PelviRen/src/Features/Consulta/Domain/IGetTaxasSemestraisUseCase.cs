/*
 * Fetches semiannual rates for a FiltroConsultaTaxaSemestral filter, with the same signature as
 * the repository method.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IGetTaxasSemestraisUseCase
    {
        Task<SemiannualTaxResponse> GetTaxasSemestrais(FiltroConsultaTaxaSemestral filtro);
    }
}
