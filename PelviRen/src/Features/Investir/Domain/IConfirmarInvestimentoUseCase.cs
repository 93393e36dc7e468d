using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public interface IConfirmarInvestimentoUseCase
    {
        /// <summary>
        /// Buys the listed bonds now through the given financial institution.
        /// </summary>
        Task<InvestmentResponse> ConfirmarInvestimento(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);
    }
}
