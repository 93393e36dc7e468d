/*
 * Runs the expired-password change through the repository and hands the response to
 * ProcessarResposta, inherited from TDBaseUseCase, before returning it.
 * AlteracaoSenhaExpiradaViewModel awaits this and shows its success alert whenever the call
 * returns normally.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.MeusDados.Data;
using PelviRen.Features.Senha.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Senha.Domain
{
    public class AlterarSenhaExpiradaUseCase : TDBaseUseCase, IAlterarSenhaExpiradaUseCase
    {
        private readonly ISenhaRepository _senhaRepository;

        public AlterarSenhaExpiradaUseCase(ISenhaRepository senhaRepository, ITelemetria telemetria) : base(telemetria) =>
            _senhaRepository = senhaRepository;

        public async Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpirada(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento)
        {
            var alterarSenhaResponse = await _senhaRepository.AlterarSenhaExpirada(cpf, senhaAtual, novaSenha, dataNascimento); 
            // Runs before the return, so whatever the base class does with the response happens
            // before the caller sees it.
            ProcessarResposta(alterarSenhaResponse);
            return alterarSenhaResponse;
        }

    }
}
