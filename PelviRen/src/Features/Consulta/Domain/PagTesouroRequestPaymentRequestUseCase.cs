/*
 * Asks the repository for a payment request, given a protocol number and a return URL. Unlike the
 * other use cases, it returns the repository's response directly, without passing it to
 * ProcessarResposta.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class PagTesouroRequestPaymentRequestUseCase : TDBaseUseCase, IPagTesouroRequestPaymentRequestUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        public PagTesouroRequestPaymentRequestUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        public async Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int protocolNumber, string returnUrl)
        {
            // The parameter protocolNumber is forwarded as the repository's numProtocol argument,
            // and returnUrl is forwarded without change.
            return await _consultaRepository.PagTesouroRequestPaymentRequest(protocolNumber, returnUrl);
        }
    }
}
