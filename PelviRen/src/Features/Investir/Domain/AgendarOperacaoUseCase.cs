/*
 * Runs the scheduling step of the investment flow. The repository call is awaited, the response is
 * handed to the base class's ProcessarResposta, and only then is that same object returned to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public class AgendarOperacaoUseCase : TDBaseUseCase, IAgendarOperacaoUseCase
    {
        readonly IInvestirRepository _investirRepository;

        public AgendarOperacaoUseCase(IInvestirRepository investirRepository, ITelemetria telemetria) : base(telemetria)
        {
            _investirRepository = investirRepository;
        }
        public async Task<SchedulingPostResponse> AgendarOperacao(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao,
                                                                EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null)
        {
            // All eight arguments pass through in the same order, including a null
            // TipoInvestimento when the caller omits it.
            var response = await _investirRepository.AgendarOperacao(codigoInstituicaoFinanceira, listaTituloOperacao, dataPrimeiraAplicacao,
                                                                        codigoDuracao, codigoTipoAgendamento, detalheDuracao, codigoModalidade, TipoInvestimento);
            // Runs before the return, so if it throws, the caller never receives the response.
            ProcessarResposta(response);
            return response;
        }
    }
}
