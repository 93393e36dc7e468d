/*
 * Use-case contract returning one bond's advanced simulation data.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Simulador.Domain
{
    public interface IGetDadosSimulacaoAvancadaUseCase
    {
        Task<AdvancedSimulationDataResponse> GetDadosSimulacaoAvancada(int codigoTitulo);
    }
}
