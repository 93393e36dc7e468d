/*
 * Retrieves a page of operations through IConsultaRepository. The optional filter, page number and
 * page size are passed straight through, and the response goes to ProcessarResposta from
 * TDBaseUseCase before it is returned.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Domain
{
    public class ConsultarOperacoesUseCase : TDBaseUseCase, IConsultarOperacoesUseCase
    {
        private readonly IConsultaRepository _consultaRepository;

        public ConsultarOperacoesUseCase(IConsultaRepository consultaRepository, ITelemetria telemetria) : base(telemetria)
        {
            _consultaRepository = consultaRepository;
        }

        /// <summary>
        /// Null arguments are not replaced here; they reach the repository and then the service as
        /// null.
        /// </summary>
        public async Task<OperationGetResponse> ConsultarOperacoes(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            var response = await _consultaRepository.ConsultarOperacoes(filtro, numeroDaPagina, numeroItensPorPagina);
            // Because it is called between the await and the return, any effect ProcessarResposta
            // has on the response happens before the caller gets it back.
            ProcessarResposta(response);
            return response;
        }
    }
}
