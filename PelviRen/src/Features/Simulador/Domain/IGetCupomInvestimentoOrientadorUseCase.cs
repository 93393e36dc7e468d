/*
 * Use-case contract for the advisor's coupon step, given the term and return.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IGetCupomInvestimentoOrientadorUseCase
    {
        Task<CouponPaymentResponse> GetCupomInvestimentoOrientador(string prazo, string remuneracao);
    }
}
