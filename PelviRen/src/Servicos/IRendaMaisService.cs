/*
 * Declares the Renda+ calls. Each result comes in BaseB3OpenBankingResponse, the same open-banking
 * envelope that IConexaoHttpForOpenBanking returns, so callers read data or errors from one shape.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.ValueObjects;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Servicos
{
    /// <summary>
    /// APIs do Renda+ (aposentadoria): calculadora, cálculos salvos e extrato consolidado.
    /// </summary>
    public interface IRendaMaisService
    {
        Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativasAsync(CalculoRendaMais calculo);

        Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvosAsync();

        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculosAsync(CalculoRendaMais calculo);

        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculosAsync(CalculoRendaMais calculo);

        /// <summary>
        /// Deletes by bond code alone, while saving and updating send a whole CalculoRendaMais.
        /// </summary>
        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculosAsync(int codigoTitulo);

        Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> ObterExtratoAsync();
    }
}
