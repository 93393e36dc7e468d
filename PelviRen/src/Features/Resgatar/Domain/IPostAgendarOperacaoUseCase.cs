using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    public interface IPostAgendarOperacaoUseCase
    {
        /// <summary>
        /// Schedules a redemption. By quantity, the service reads each item's
        /// OperacaoInvestidorValorCalculadoAjustado, so the items come from the fee calculation.
        /// </summary>
        Task<SchedulingPostResponse> AgendarOperacao(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao,
                                                     EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null);
    }
}
