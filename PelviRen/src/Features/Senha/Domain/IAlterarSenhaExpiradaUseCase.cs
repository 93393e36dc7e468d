/*
 * Use-case contract for changing an expired password, taking the same arguments as
 * ISenhaRepository.AlterarSenhaExpirada.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Senha.Domain
{
    public interface IAlterarSenhaExpiradaUseCase
    {
        Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpirada(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento);
    }
}
