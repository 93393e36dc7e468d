using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Domain
{
    /// <summary>
    /// Device activation. The caller reports success without looking at the response, so a
    /// failed activation must throw here, through ProcessarResposta.
    /// </summary>
    public class PostAtivarAparelhoUseCase : TDBaseUseCase, IPostAtivarAparelhoUseCase
    {
        private readonly ILoginRepository _loginRepository;

        public PostAtivarAparelhoUseCase(ILoginRepository loginRepository, ITelemetria telemetria) : base(telemetria)
        {
            _loginRepository = loginRepository;
        }

        public async Task<CryptoKeyConfirmationResponse> AtivarAparelho(string cpf, string senha, string codigoAtivacao)
        {
            var response = await _loginRepository.AtivarAparelho(cpf, senha, codigoAtivacao);
            ProcessarResposta(response);
            return response;
        }
    }
}
