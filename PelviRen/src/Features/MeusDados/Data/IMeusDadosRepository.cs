using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.MeusDados.Data
{
    /// <summary>
    /// Registration data, static texts and password change of the logged-in investor.
    /// </summary>
    public interface IMeusDadosRepository
    {
        Task<InvestorRegistrationDataResponse> GetDadosCadastrais();

        Task<ApplicationStaticInfoResponse> ObterInformacaoEstatica(string cdInformacaoEstatica);

        Task<InvestorPasswordChangeResponse> AlterarSenhaUsuario(string cpf, string senhaAtual, string novaSenha);
    }
}
