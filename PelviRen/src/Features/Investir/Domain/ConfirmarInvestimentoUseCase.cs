/*
 * Confirms an investment for a list of bond operations through the repository, then passes the
 * response to the base class's ProcessarResposta before returning the same instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public class ConfirmarInvestimentoUseCase : TDBaseUseCase, IConfirmarInvestimentoUseCase
    {
        readonly IInvestirRepository _investirRepository;

        public ConfirmarInvestimentoUseCase(IInvestirRepository investirRepository, ITelemetria telemetria) : base(telemetria)
        {
            _investirRepository = investirRepository;
        }
        public async Task<InvestmentResponse> ConfirmarInvestimento(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            // The list is handed over as given; nothing here checks it for null or emptiness.
            var response = await _investirRepository.ConfirmarInvestimento(codigoInstituicaoFinanceira, listaTituloOperacao);
            ProcessarResposta(response);
            return response;
        }
    }
}
