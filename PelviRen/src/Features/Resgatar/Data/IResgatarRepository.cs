using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Data
{
    /// <summary>
    /// The buy flow's calls (bonds, fees, scheduling) plus the two that only a redemption makes.
    /// </summary>
    public interface IResgatarRepository : IInvestirRepository
    {
        Task<RedemptionAvailableDatesResponse> GetListaDatasAgendamentoResgate();

        Task<RedemptionResponse> ConfirmarResgate(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);
    }
}
