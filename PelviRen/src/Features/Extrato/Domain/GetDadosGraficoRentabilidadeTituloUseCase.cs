/*
 * Fetches a bond's profitability chart data through the repository. It then runs the response
 * through the inherited ProcessarResposta before returning the same object to the caller.
 */
using System.Threading.Tasks;
using PelviRen.Features.Extrato.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Extrato.Domain
{
    public class GetDadosGraficoRentabilidadeTituloUseCase : TDBaseUseCase, IGetDadosGraficoRentabilidadeTituloUseCase
    {
        private readonly IExtratoRepository _extratoRepository;

        /// <summary>
        /// The telemetry goes to the base class, where ProcessarResposta is defined.
        /// </summary>
        public GetDadosGraficoRentabilidadeTituloUseCase(IExtratoRepository extratoRepository, ITelemetria telemetria) : base(telemetria)
        {
            _extratoRepository = extratoRepository;
        }

        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> GetDadosGraficoRentabilidadeTitulo(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada)
        {
            var _response = await _extratoRepository.GetDadosGraficoRentabilidadeTitulo(codigoTitulo, qtdTitulo, dtAplicacao, dtPosicao, rentabilidadeContratada);
            // Runs before the return, so any exception it raises reaches the caller instead of the
            // response.
            ProcessarResposta(_response);
            return _response;
        }
    }
}
