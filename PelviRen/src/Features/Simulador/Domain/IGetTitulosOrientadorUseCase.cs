/*
 * Declares one asynchronous call that combines prazo, remuneracao and a cupom flag into an
 * InvestmentAdvisorResponse.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IGetTitulosOrientadorUseCase
    {
        Task<InvestmentAdvisorResponse> GetTitulosOrientador(string prazo, string remuneracao, bool cupom);
    }
}
