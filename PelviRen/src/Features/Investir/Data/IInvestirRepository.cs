/*
 * Declares the data calls of the buy flow: listing bonds by transaction and bond type, computing
 * values and fees at one institution, buying now, and scheduling. The investment use case
 * interfaces use the same parameter lists for the purchase, fee and scheduling calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Investir.Data
{
    /// <summary>
    /// Bond list, fees, purchase and scheduling calls of the buy flow.
    /// </summary>
    public interface IInvestirRepository
    {
        Task<TreasuryBondsInfoResponse> GetTitulosInvestir(int cdTipoTransacao, int cdTipoTitulo);

        Task<OperationValueAndTaxCalculationResponse> CalcularTaxas(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos);

        Task<InvestmentResponse> ConfirmarInvestimento(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);

        /// <summary>
        /// TipoInvestimento is null when the caller leaves it out.
        /// </summary>
        Task<SchedulingPostResponse> AgendarOperacao(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao,
                                                     EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao,
                                                     int codigoModalidade, int? TipoInvestimento = null);
    }
}
