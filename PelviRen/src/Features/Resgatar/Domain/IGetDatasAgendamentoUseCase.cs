using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public interface IGetDatasAgendamentoUseCase
    {
        /// <summary>
        /// Dates a redemption can be scheduled for. A failed call comes back with
        /// SucessoChamadaHTTP false instead of throwing.
        /// </summary>
        Task<RedemptionAvailableDatesResponse> GetListaDatasAgendamentoResgate();
    }
}
