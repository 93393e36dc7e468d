/*
 * Each overload passes its arguments to the matching ISimuladorRepository.Simular overload, runs
 * the reply through the inherited ProcessarResposta and returns that same reply. Nothing is
 * checked or converted here, so the string amounts and the type codes reach the repository exactly
 * as given. The repository is the only shared state and is set once in the constructor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    /// <summary>
    /// Runs a simulation, either with the standard assumptions of the bond or with the
    /// assumptions the user changed (advanced data).
    /// </summary>
    public class PostSimularUseCase : TDBaseUseCase, IPostSimularUseCase
    {
        private readonly ISimuladorRepository _simuladorRepository;

        public PostSimularUseCase(ISimuladorRepository simuladorRepository, ITelemetria telemetria) : base(telemetria)
        {
            _simuladorRepository = simuladorRepository;
        }

        public async Task<SimulationResponse> SimularInvestimento(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao)
        {
            // The arguments keep the interface's order: bond code, monthly contribution,
            // redemption goal, initial value, then the two type codes.
            var response = await _simuladorRepository.Simular(codigoTitulo, valorAporteMensal, valorBrutoResgate, valorInicial, tipoAplicacao, tipoSimulacao);
            ProcessarResposta(response);
            return response;
        }

        public async Task<SimulationResponse> SimularInvestimento(SimulacaoPadrao titulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial,
                                                              DadosSimulacaoPadrao simulacaoPadrao, List<SimulacaoIndexador> indexadores, List<SimulacaoProduto> produtos,
                                                              string tipoAplicacao, string tipoSimulacao)
        {
            // Here the bond object takes the place of the code. The default data, indexers and
            // products are inserted before the two type codes.
            var response = await _simuladorRepository.Simular(titulo, valorAporteMensal, valorBrutoResgate, valorInicial, simulacaoPadrao, indexadores, produtos, tipoAplicacao, tipoSimulacao);
            ProcessarResposta(response);
            return response;
        }
    }
}
