using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Login.Domain
{
    public interface IGetDadosCadastraisUseCase
    {
        /// <summary>
        /// A positive return code comes back unchanged; the caller then keeps the login name.
        /// </summary>
        Task<InvestorRegistrationDataResponse> GetDadosCadastrais(string cpf);
    }
}
