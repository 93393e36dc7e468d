using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public interface ICalcularTaxasUseCase
    {
        /// <summary>
        /// Values and fees of the given bonds at one financial institution.
        /// </summary>
        Task<OperationValueAndTaxCalculationResponse> CalcularTaxas(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos);
    }
}
