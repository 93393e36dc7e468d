using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public interface IGetDadosCadastraisUsuarioUseCase
    {
        /// <summary>
        /// Registration data of the logged-in investor.
        /// </summary>
        Task<InvestorRegistrationDataResponse> GetDadosCadastrais();
    }
}
