/*
 * Contract for changing a CPF's password, given the current one and the new one.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public interface IAlterarSenhaUseCase
    {
        Task<InvestorPasswordChangeResponse> AlterarSenhaUsuario(string cpf, string senhaAtual, string novaSenha);
    }
}
