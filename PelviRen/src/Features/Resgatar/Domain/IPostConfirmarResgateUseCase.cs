using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public interface IPostConfirmarResgateUseCase
    {
        /// <summary>
        /// Redeems the listed bonds now through the given financial institution.
        /// </summary>
        Task<RedemptionResponse> PostConfirmarResgate(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);
    }
}
