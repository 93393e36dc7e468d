using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Inicio.Data
{
    /// <summary>
    /// Forwards to IServicoB3 unchanged; the use case checks the response.
    /// </summary>
    public class InicioRepository : IInicioRepository
    {
        private readonly IServicoB3 _servicoB3;

        public InicioRepository(IServicoB3 servicoB3) => _servicoB3 = servicoB3;

        /// <summary>
        /// anoMesPosicao is "yyyyMM"; the service splits it into year and month.
        /// </summary>
        public async Task<InvestorConsolidatedInvestmentReportResponse> GetExtratoConsolidado(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null)
        {
            return await _servicoB3.ObterExtratoConsolidadoAsync(cpf, anoMesPosicao, codigoInstituicaoFinanceira);
        }
    }
}
