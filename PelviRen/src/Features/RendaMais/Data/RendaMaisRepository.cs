/*
 * Implements IRendaMaisRepository over two injected services and adds no logic of its own, so the
 * response shapes, error codes and exceptions the use cases see are exactly those of the services.
 * Each method awaits a single service call with its arguments passed through as given. Nothing is
 * cached, so every call reaches the service again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.ValueObjects;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Data
{
    /// <summary>
    /// Bond lists and details go to IServicoB3, retirement calculations and the statement to
    /// IRendaMaisService; everything is forwarded unchanged and checked by the use cases.
    /// </summary>
    public class RendaMaisRepository : IRendaMaisRepository
    {
        /// <summary>
        /// Serves the bond list and bond detail calls.
        /// </summary>
        private readonly IServicoB3 _servicoB3;
        /// <summary>
        /// Serves the estimate, the statement and every saved-calculation call.
        /// </summary>
        private readonly IRendaMaisService _rendaMaisService;

        public RendaMaisRepository(IServicoB3 servicoB3, IRendaMaisService rendaMaisService)
        {
            _servicoB3 = servicoB3;
            _rendaMaisService = rendaMaisService;
        }

        public async Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao, int cdTipoTitulo)
        {
            return await _servicoB3.ObterTitulosAsync(cdTipoTransacao, cdTipoTitulo);
        }

        public async Task<TituloDetalhesResponse> GetDetalhes(int codigoTitulo)
        {
            // Details come from the same service as the list, keyed by the bond's code.
            return await _servicoB3.ObterDetalhesTitulo(codigoTitulo);
        }

        public async Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativas(CalculoRendaMais calculo)
        {
            return await _rendaMaisService.CalcularEstimativasAsync(calculo);
        }

        public async Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> GetExtratoRendaMais()
        {
            return await _rendaMaisService.ObterExtratoAsync();
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculos(CalculoRendaMais calculo)
        {
            return await _rendaMaisService.SalvarCalculosAsync(calculo);
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculos(CalculoRendaMais calculo)
        {
            return await _rendaMaisService.AtualizarCalculosAsync(calculo);
        }

        /// <summary>
        /// Only the bond code is sent; which investor's calculation is removed is left to the
        /// service.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculos(int codigoTitulo)
        {
            return await _rendaMaisService.DeletarCalculosAsync(codigoTitulo);
        }

        public async Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvos()
        {
            return await _rendaMaisService.ConsultarCalculosSalvosAsync();
        }
    }
}
