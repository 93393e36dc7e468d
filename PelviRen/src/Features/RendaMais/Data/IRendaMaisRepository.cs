/*
 * Declares the data access the Renda+ feature needs, in two groups: bond lookups keyed by
 * transaction and bond type or by bond code, and retirement calculations built from a
 * CalculoRendaMais. The calculation calls and the statement come wrapped in
 * BaseB3OpenBankingResponse, while the bond calls return their own response types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.ValueObjects;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Data
{
    /// <summary>
    /// Renda+ bonds (IServicoB3) and the retirement calculations and statement (IRendaMaisService).
    /// </summary>
    public interface IRendaMaisRepository
    {
        Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao, int cdTipoTitulo);

        Task<TituloDetalhesResponse> GetDetalhes(int codigoTitulo);

        Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativas(CalculoRendaMais calculo);

        Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> GetExtratoRendaMais();

        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculos(CalculoRendaMais calculo);

        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculos(CalculoRendaMais calculo);

        /// <summary>
        /// The logged-in investor's saved calculation for the bond.
        /// </summary>
        Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculos(int codigoTitulo);

        Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvos();
    }
}
