/*
 * Forwards password reset and expired-password change requests to the service held in _servicoB3,
 * awaiting each call and returning its response unchanged, so the use cases depend only on
 * ISenhaRepository.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Senha.Data
{
    public class SenhaRepository : ISenhaRepository
    {
        private readonly IServicoB3 _servicoB3;

        public SenhaRepository(IServicoB3 servicoB3) =>
            _servicoB3 = servicoB3;

        /// <summary>
        /// No validation or mapping happens here; CPF and birth date reach the service exactly as
        /// passed.
        /// </summary>
        public async Task<InvestorPasswordResetResponse> ResetarSenha(string cpf, DateTime dataNascimento)
        {
            return await _servicoB3.ResetarSenhaAsync(cpf, dataNascimento);
        }

        public async Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpirada(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento)
        {
            return await _servicoB3.AlterarSenhaExpiradaAsync(cpf, senhaAtual, novaSenha, dataNascimento);
        }
    }
}
