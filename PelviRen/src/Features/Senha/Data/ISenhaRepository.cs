/*
 * Declares the data calls for resetting a password and changing an expired one. Both identify the
 * investor by CPF and date of birth.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Senha.Data
{
    /// <summary>
    /// Password reset and expired-password change.
    /// </summary>
    public interface ISenhaRepository
    {
        Task<InvestorPasswordResetResponse> ResetarSenha(string cpf, DateTime dataNascimento);

        Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpirada(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento);
    }
}
