using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.ValueObjects;

namespace PelviRen.Features.RendaMais.Domain
{
    public interface ICalcularEstimativasUseCase
    {
        /// <summary>
        /// Bonds needed for the desired monthly income and the suggested monthly contribution. A
        /// quantidadeMensal of 0 lets the server estimate it.
        /// </summary>
        Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativas(int codigoTitulo, decimal valorRendaDesejada, decimal valorInvestimentoInicial, decimal quantidadeMensal);
    }
}
