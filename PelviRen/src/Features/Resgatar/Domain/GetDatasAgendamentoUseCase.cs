using System.Threading.Tasks;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public class GetDatasAgendamentoUseCase : TDBaseUseCase, IGetDatasAgendamentoUseCase
    {
        private readonly IResgatarRepository _resgatarRepository;

        public GetDatasAgendamentoUseCase(IResgatarRepository resgatarRepository, ITelemetria telemetria) : base(telemetria)
        {
            _resgatarRepository = resgatarRepository;
        }

        /// <summary>
        /// Only a reply that arrived is checked. A failed call is returned as is, because
        /// ResgatarCarrinhoViewModel then falls back to redeeming today.
        /// </summary>
        public async Task<RedemptionAvailableDatesResponse> GetListaDatasAgendamentoResgate()
        {
            var response = await _resgatarRepository.GetListaDatasAgendamentoResgate();

            if (response.SucessoChamadaHTTP)
            {
                ProcessarResposta(response);
            }

            return response;
        }
    }
}
