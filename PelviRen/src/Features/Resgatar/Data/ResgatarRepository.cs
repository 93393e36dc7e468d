/*
 * Adds the two redemption-only calls on top of InvestirRepository's buy-flow methods. Each one
 * forwards its arguments to IServicoB3 as given and returns the service's result without
 * inspecting it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Data
{
    /// <summary>
    /// InvestirRepository's pass-throughs plus the redemption-only calls, forwarded to IServicoB3
    /// unchanged.
    /// </summary>
    public class ResgatarRepository : InvestirRepository, IResgatarRepository
    {
        /// <summary>
        /// The same IServicoB3 given to the base constructor, kept here so the redemption calls can
        /// reach it.
        /// </summary>
        private readonly IServicoB3 _servicoB3;

        public ResgatarRepository(IServicoB3 servicoB3) : base(servicoB3)
        {
            _servicoB3 = servicoB3;
        }

        public async Task<RedemptionAvailableDatesResponse> GetListaDatasAgendamentoResgate()
        {
            return await _servicoB3.ObterListaDatasAgendamentoResgateAsync();
        }

        public async Task<RedemptionResponse> ConfirmarResgate(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            return await _servicoB3.ConfirmarResgateAsync(codigoInstituicaoFinanceira, listaTituloOperacao);
        }
    }
}
