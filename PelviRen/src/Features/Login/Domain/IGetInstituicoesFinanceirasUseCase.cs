using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Login.Domain
{
    public interface IGetInstituicoesFinanceirasUseCase
    {
        /// <summary>
        /// Financial institutions (brokers) the investor holds accounts with.
        /// </summary>
        Task<InvestorFinancialInstitutionResponse> GetInstituicoesFinanceirasUsuario(string cpf);
    }
}
