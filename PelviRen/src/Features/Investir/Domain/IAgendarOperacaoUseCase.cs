using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public interface IAgendarOperacaoUseCase
    {
        /// <summary>
        /// Schedules the listed bonds once or monthly; TipoInvestimento may be left out.
        /// </summary>
        Task<SchedulingPostResponse> AgendarOperacao(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao,
                                                     EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null);
    }
}
