/*
 * Data-layer contract for consultation queries: semiannual rates, operation, scheduling and
 * reinvestment details by protocol number, scheduling cancellation, a payment request carrying a
 * return URL, and paged listings. In the listings, the filter, page number and page size are all
 * optional and null when omitted. Each Domain use-case interface repeats one of these signatures.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Consulta.Data
{
    public interface IConsultaRepository
    {
        Task<SemiannualTaxResponse> GetTaxasSemestrais(FiltroConsultaTaxaSemestral filtro);
        Task<OperationDetailResponse> GetDetalheOperacao(int cdTipoOperacao, int numeroProtocolo);

        Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int numProtocol, string returnUrl);

        Task<SchedulingDetailResponse> GetDetalheAgendamento(int cdTipoAgendamento, int numeroProtocolo);

        Task<ReinvestimentDetailResponse> GetDetalheReinvestimento(int numeroProtocolo);

        Task<SchedulingDeleteResponse> CancelarAgendamento(int cdTipoAgendamento, int numeroProtocolo);

        Task<OperationGetResponse> ConsultarOperacoes(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null);

        Task<SchedulingGetResponse> ConsultarAgendamento(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null);
    }
}
