/*
 * Login by CPF and password, yielding an OAuth token, plus logout.
 */
using System.Threading.Tasks;

namespace PelviRen.Seguranca
{
    public interface IServicoAutenticacao
    {
        Task<OauthTokenResponse> LoginAsync(string cpf, string senha);

        Task LogoutAsync();
    }
}
