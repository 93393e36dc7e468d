/*
 * Use-case contract for a password reset from CPF and date of birth.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Senha.Domain
{
    public interface IResetarSenhaUseCase
    {
        Task<InvestorPasswordResetResponse> ResetarSenha(string cpf, DateTime dataNascimento);
    }
}
