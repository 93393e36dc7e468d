using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Domain
{
    /// <summary>
    /// Registration data read right after login, for the investor's name.
    /// </summary>
    public class GetDadosCadastraisUseCase : TDBaseUseCase, IGetDadosCadastraisUseCase
    {
        private readonly ILoginRepository _loginRepository;

        public GetDadosCadastraisUseCase(ILoginRepository loginRepository, ITelemetria telemetria) : base(telemetria)
        {
            _loginRepository = loginRepository;
        }

        /// <summary>
        /// Transport failures and backend errors (negative codes) throw as usual. A positive
        /// business code is returned as is: LoginBaseViewModel checks for "0" itself and, on any
        /// other code, goes on with the name from the login.
        /// </summary>
        public async Task<InvestorRegistrationDataResponse> GetDadosCadastrais(string cpf)
        {
            var response = await _loginRepository.GetDadosCadastrais(cpf);

            if (response == null || !response.SucessoChamadaHTTP || int.Parse(response.BizSts.CodigoRetorno) < 0)
            {
                ProcessarResposta(response);
            }

            return response;
        }
    }
}
