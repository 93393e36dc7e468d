/*
 * Declares two asynchronous SimularInvestimento overloads that both return a SimulationResponse.
 * The first identifies the bond by an integer code. The second takes the bond object together with
 * default simulation data and lists of indexers and products.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IPostSimularUseCase
    {
        /// <summary>
        /// tipoAplicacao: "A" with monthly contributions, "U" single; tipoSimulacao: "A" invest, "R" redeem goal.
        /// </summary>
        Task<SimulationResponse> SimularInvestimento(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao);

        /// <summary>
        /// The value arguments are strings here as well, and tipoAplicacao and tipoSimulacao take
        /// the same codes documented on the first overload.
        /// </summary>
        Task<SimulationResponse> SimularInvestimento(SimulacaoPadrao titulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial,
                                                 DadosSimulacaoPadrao simulacaoPadrao, List<SimulacaoIndexador> indexadores, List<SimulacaoProduto> produtos,
                                                 string tipoAplicacao, string tipoSimulacao);
    }
}
