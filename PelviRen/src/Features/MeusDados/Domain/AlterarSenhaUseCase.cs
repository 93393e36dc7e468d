/*
 * Delegates a password change to the repository, then hands the response to ProcessarResposta from
 * TDBaseUseCase before returning it to the caller.
 */
using System.Threading.Tasks;
using PelviRen.Features.MeusDados.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public class AlterarSenhaUseCase : TDBaseUseCase, IAlterarSenhaUseCase
    {
        private readonly IMeusDadosRepository _meusDadosRepository;

        public AlterarSenhaUseCase(IMeusDadosRepository meusDadosRepository, 
            ITelemetria telemetria) : base (telemetria)
        {
            _meusDadosRepository = meusDadosRepository;
        }

        public async Task<InvestorPasswordChangeResponse> AlterarSenhaUsuario(string cpf, string senhaAtual, string novaSenha)
        {
            InvestorPasswordChangeResponse response = await _meusDadosRepository.AlterarSenhaUsuario(cpf, senhaAtual, novaSenha);

            // This runs before the return, so whatever the base class does with a response happens
            // before the caller sees the result.
            ProcessarResposta(response);

            return response;
        }
    }
}
