/*
 * Gets the detail of one operation from the repository, identified by its type code and protocol
 * number. The result passes through ProcessarResposta from TDBaseUseCase before it is returned to
 * the caller.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class GetDetalheOperacaoUseCase : TDBaseUseCase, IGetDetalheOperacaoUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        public GetDetalheOperacaoUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        /// <summary>
        /// Both integers are forwarded without range checks, so any value, zero or negative
        /// included, reaches the service.
        /// </summary>
        public async Task<OperationDetailResponse> GetDetalheOperacao(int cdTipoOperacao, int numeroProtocolo)
        {
            var response = await _consultaRepository.GetDetalheOperacao(cdTipoOperacao, numeroProtocolo);
            // Runs after the response has arrived and before it is returned, so the base class
            // sees every successful response.
            ProcessarResposta(response);
            return response;
        }
    }
}
