/*
 * Forwards each request of the query feature unchanged to the injected IServicoB3 and hands back
 * that service's response object, with no mapping, caching or checks in between. The use cases in
 * the Domain folder reach it through IConsultaRepository, and each method here awaits exactly one
 * service call and returns its result.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Data
{
    public class ConsultaRepository : IConsultaRepository
    {
        /// <summary>
        /// The only state of the repository: it is set once in the constructor, stored as given,
        /// and shared by every method.
        /// </summary>
        private readonly IServicoB3 _servicoB3;

        public ConsultaRepository(IServicoB3 servicoB3)
        {
            _servicoB3 = servicoB3;
        }

        public async Task<SemiannualTaxResponse> GetTaxasSemestrais(FiltroConsultaTaxaSemestral filtro)
        {
            return await _servicoB3.ObterTaxasSemestraisAsync(filtro);
        }

        /// <summary>
        /// The protocol number and return URL pass through untouched. The service method has no
        /// Async suffix, but it is awaited the same way as the others.
        /// </summary>
        public async Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int numProtocol, string returnUrl)
        {
            return await _servicoB3.PagTesouroRequestPaymentRequest(numProtocol, returnUrl);
        }

        public async Task<OperationDetailResponse> GetDetalheOperacao(int cdTipoOperacao, int numeroProtocolo)
        {
            return await _servicoB3.ObterDetalheOperacaoAsync(cdTipoOperacao, numeroProtocolo);
        }

        public async Task<SchedulingDetailResponse> GetDetalheAgendamento(int cdTipoAgendamento, int numeroProtocolo)
        {
            return await _servicoB3.ObterDetalheAgendamentoAsync(cdTipoAgendamento, numeroProtocolo);
        }

        public async Task<ReinvestimentDetailResponse> GetDetalheReinvestimento(int numeroProtocolo)
        {
            return await _servicoB3.ObterDetalheReinvestimentoAsync(numeroProtocolo);
        }

        /// <summary>
        /// Any exception from the service reaches the caller unchanged, because this method, like
        /// the others, only awaits and returns.
        /// </summary>
        public async Task<SchedulingDeleteResponse> CancelarAgendamento(int cdTipoAgendamento, int numeroProtocolo)
        {
            return await _servicoB3.CancelarAgendamentoAsync(cdTipoAgendamento, numeroProtocolo);
        }

        /// <summary>
        /// The filter and paging arguments default to null and are passed on as null. What a
        /// missing filter or page means is decided by ConsultarOperacoesAsync, not here.
        /// </summary>
        public async Task<OperationGetResponse> ConsultarOperacoes(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            return await _servicoB3.ConsultarOperacoesAsync(filtro, numeroDaPagina, numeroItensPorPagina);
        }

        public async Task<SchedulingGetResponse> ConsultarAgendamento(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            return await _servicoB3.ConsultarAgendamentoAsync(filtro, numeroDaPagina, numeroItensPorPagina);
        }
    }
}
