using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.ValueObjects;

namespace PelviRen.Features.RendaMais.Domain
{
    public class CalcularEstimativasUseCase : TDBaseUseCase, ICalcularEstimativasUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public CalcularEstimativasUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        /// <summary>
        /// Builds the calculation request from the bond and the estimate. The request model has no
        /// field for the initial investment, so valorInvestimentoInicial is not sent.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativas(int codigoTitulo, decimal valorRendaDesejada, decimal valorInvestimentoInicial, decimal quantidadeMensal)
        {
            var calculo = new CalculoRendaMais(new CalculoRendaMaisRequest
            {
                Titulo = new TituloPublico(codigoTitulo),
                Estimativa = new EstimativaRendaMais(valorRendaDesejada, quantidadeMensal)
            });

            var response = await _rendaMaisRepository.CalcularEstimativas(calculo);
            ProcessarResposta(response);
            return response;
        }
    }
}
