using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Login pelo gov.br: autorização no navegador, tokens, CPF do id_token e níveis da conta.
    /// </summary>
    public interface IGovBrServices
    {
        Task<GovBrOAuthToken> AutenticarAsync();

        Task<string> ObterCpfAsync(GovBrOAuthToken token);

        Task<NivelContaGovBrResponse> ObterNiveisContaAsync(string accessToken, string cpf);
    }
}
