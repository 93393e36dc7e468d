using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public interface IPostCalcularTaxasUseCase
    {
        /// <summary>
        /// canal is the transaction type (2 = redemption); callers pass the arguments by name.
        /// </summary>
        Task<OperationValueAndTaxCalculationResponse> PostCalcularTaxas(int canal, int instituicao, List<Titulo> titulos);
    }
}
