/*
 * Runs an immediate redemption for ResgatarResumoHojeViewModel. The repository's ConfirmarResgate
 * result goes through the inherited ProcessarResposta, and the same object is returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    /// <summary>
    /// Confirms a redemption; the response is checked by ProcessarResposta before it is returned.
    /// </summary>
    public class PostConfirmarResgateUseCase : TDBaseUseCase, IPostConfirmarResgateUseCase
    {
        private readonly IResgatarRepository _resgatarRepository;

        public PostConfirmarResgateUseCase(IResgatarRepository resgatarRepository, ITelemetria telemetria) : base(telemetria)
        {
            _resgatarRepository = resgatarRepository;
        }

        public async Task<RedemptionResponse> PostConfirmarResgate(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            var response = await _resgatarRepository.ConfirmarResgate(codigoInstituicaoFinanceira, listaTituloOperacao);
            // There is no SucessoChamadaHTTP check first, unlike GetDatasAgendamentoUseCase, so
            // ProcessarResposta also receives failed calls before the view model checks them.
            ProcessarResposta(response);
            return response;
        }
    }
}
