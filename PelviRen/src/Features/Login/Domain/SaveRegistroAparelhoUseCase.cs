using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Domain
{
    /// <summary>
    /// Device registration. The response is returned unchecked: AtivacaoAparelhoViewModel handles
    /// a failed call and return code "1" (wrong password) itself.
    /// </summary>
    public class SaveRegistroAparelhoUseCase : TDBaseUseCase, ISaveRegistroAparelhoUseCase
    {
        private readonly ILoginRepository _loginRepository;

        public SaveRegistroAparelhoUseCase(ILoginRepository loginRepository, ITelemetria telemetria) : base(telemetria)
        {
            _loginRepository = loginRepository;
        }

        public async Task<CryptoKeyRequestResponse> RegistrarAparelho(string cpf, string senha)
        {
            return await _loginRepository.RegistrarAparelho(cpf, senha);
        }
    }
}
