/*
 * Wraps the repository call that lists a CPF's financial institutions for the login flow.
 */
using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Domain
{
    /// <summary>
    /// The investor's financial institutions, checked by ProcessarResposta before they are
    /// returned.
    /// </summary>
    public class GetInstituicoesFinanceirasUseCase : TDBaseUseCase, IGetInstituicoesFinanceirasUseCase
    {
        private readonly ILoginRepository _loginRepository;

        public GetInstituicoesFinanceirasUseCase(ILoginRepository loginRepository, ITelemetria telemetria) : base(telemetria)
        {
            _loginRepository = loginRepository;
        }

        public async Task<InvestorFinancialInstitutionResponse> GetInstituicoesFinanceirasUsuario(string cpf)
        {
            var response = await _loginRepository.GetInstituicoesFinanceirasUsuario(cpf);
            // Runs on every response, unlike GetDadosCadastraisUseCase, which only checks null,
            // failed or negative-code ones; whatever ProcessarResposta rejects reaches the caller
            // as an exception.
            ProcessarResposta(response);
            return response;
        }
    }
}
