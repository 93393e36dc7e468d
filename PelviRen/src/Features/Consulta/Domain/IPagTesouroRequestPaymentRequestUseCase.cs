/*
 * Requests payment for a protocol number and passes a return URL, with the same parameter types as
 * the repository method.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public interface IPagTesouroRequestPaymentRequestUseCase
    {
        Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int protocolNumber, string returnUrl);
    }
}
