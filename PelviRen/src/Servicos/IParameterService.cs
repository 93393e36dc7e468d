/*
 * Contract for reading one back-end parameter by its numeric code.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    public interface IParameterService
    {
        Task<ParameterResponse> GetParameter(int parameterCode);
    }
}
