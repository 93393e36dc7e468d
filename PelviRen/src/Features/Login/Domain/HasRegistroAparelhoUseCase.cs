/*
 * Lets the login view models ask whether this device is already registered for a CPF, by passing
 * the call straight to the login repository with no response processing.
 */
using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Domain
{
    /// <summary>
    /// Local check only: no server call is made.
    /// </summary>
    public class HasRegistroAparelhoUseCase : TDBaseUseCase, IHasRegistroAparelhoUseCase
    {
        private readonly ILoginRepository _loginRepository;

        public HasRegistroAparelhoUseCase(ILoginRepository loginRepository, ITelemetria telemetria) : base(telemetria)
        {
            _loginRepository = loginRepository;
        }

        public async Task<bool> VerificaRegistroAparelho(string cpf)
        {
            return await _loginRepository.VerificaRegistroAparelho(cpf);
        }
    }
}
