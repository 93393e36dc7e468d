/*
 * Requests a password reset for a CPF and birth date through the repository, passes the response
 * to the inherited ProcessarResposta and returns it. EsqueceuSenhaViewModel then reads the
 * investor email from that response.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Senha.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Senha.Domain
{
    public class ResetarSenhaUseCase : TDBaseUseCase, IResetarSenhaUseCase
    {
        private readonly ISenhaRepository _senhaRepository;

        public ResetarSenhaUseCase(ISenhaRepository senhaRepository, ITelemetria telemetria) : base(telemetria) =>
            _senhaRepository = senhaRepository;


        public async Task<InvestorPasswordResetResponse> ResetarSenha(string cpf, DateTime dataNascimento)
        {
            var resetPasswordResponse = await _senhaRepository.ResetarSenha(cpf, dataNascimento);
            ProcessarResposta(resetPasswordResponse);
            return resetPasswordResponse;
        }
    }
}
