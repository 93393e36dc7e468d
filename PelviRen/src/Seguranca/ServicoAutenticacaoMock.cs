/*
 * Authentication without any network call: login always succeeds with a fixed user name and a
 * fresh GUID token, and logout completes at once. Unlike ServicoAutenticacao, it saves no token to
 * the session.
 */
using System.Threading.Tasks;

namespace PelviRen.Seguranca
{
    public class ServicoAutenticacaoMock : IServicoAutenticacao
    {
        public Task<OauthTokenResponse> LoginAsync(string cpf, string senha)
        {
            return Task.Run(() => new OauthTokenResponse
            {
                StatusLogin = OauthTokenResponse.STATUS_LOGIN_SUCESSO,
                NomeUsuario = "usuario mock",
                TokenOauth = System.Guid.NewGuid().ToString()
            });
        }

        public Task LogoutAsync()
        {
            return Task.CompletedTask;
        }
    }
}
