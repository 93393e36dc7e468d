/*
 * Adapts the investment feature's four remote operations (listing bonds, calculating rates,
 * confirming an investment and scheduling an operation) to the injected service held in the single
 * field. Each method awaits the matching service call with its arguments unchanged and returns
 * that result. No validation, conversion or caching happens here, so null lists or strings reach
 * the service exactly as given.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Data
{
    public class InvestirRepository : IInvestirRepository
    {
        /// <summary>
        /// Set once by the constructor and used by every method, so a null service passed in only
        /// surfaces as an exception at the first call.
        /// </summary>
        readonly IServicoB3 _servicoB3;

        public InvestirRepository(IServicoB3 servicoB3)
        {
            _servicoB3 = servicoB3;
        }

        public async Task<TreasuryBondsInfoResponse> GetTitulosInvestir(int cdTipoTransacao, int cdTipoTitulo)
        {
            return await _servicoB3.ObterTitulosAsync(cdTipoTransacao, cdTipoTitulo);
        }

        public async Task<OperationValueAndTaxCalculationResponse> CalcularTaxas(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos)
        {
            return await _servicoB3.CalcularTaxasAsync(codigoTipoTransacao, codigoInstituicaoFinanceira, titulos);
        }

        public async Task<InvestmentResponse> ConfirmarInvestimento(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            return await _servicoB3.ConfirmarInvestimentoAsync(codigoInstituicaoFinanceira, listaTituloOperacao);
        }

        /// <summary>
        /// TipoInvestimento defaults to null and is forwarded as null, not replaced, so any meaning
        /// of an absent type is left to the service.
        /// </summary>
        public async Task<SchedulingPostResponse> AgendarOperacao(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao,
                                                                    EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao,
                                                                    int codigoModalidade, int? TipoInvestimento = null)
        {
            return await _servicoB3.AgendarOperacaoAsync(codigoInstituicaoFinanceira, listaTituloOperacao, dataPrimeiraAplicacao,
                                                         codigoDuracao, codigoTipoAgendamento, detalheDuracao, codigoModalidade, TipoInvestimento);
        }
    }
}
