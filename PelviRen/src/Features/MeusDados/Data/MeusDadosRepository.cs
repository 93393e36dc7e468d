/*
 * Passes each personal-data request straight to the injected IServicoB3 and returns its response
 * as is, with no mapping, caching or error handling; the use cases in this feature call it through
 * IMeusDadosRepository.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.MeusDados.Data
{
    public class MeusDadosRepository : IMeusDadosRepository
    {
        private readonly IServicoB3 _servicoB3;

        public MeusDadosRepository(IServicoB3 servicoB3)
        {
            _servicoB3 = servicoB3;
        }

        public async Task<InvestorRegistrationDataResponse> GetDadosCadastrais()
        {
            // The registration-data lookup always sends null as its single argument.
            return await _servicoB3.ObterDadosCadastraisAsync(null);
        }

        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstatica(string cdInformacaoEstatica)
        {
            return await _servicoB3.ObterInformacaoEstaticaAsync(cdInformacaoEstatica);
        }

        public async Task<InvestorPasswordChangeResponse> AlterarSenhaUsuario(string cpf, string senhaAtual, string novaSenha)
        {
            return await _servicoB3.AlterarSenhaUsuarioAsync(cpf, senhaAtual, novaSenha);
        }
    }
}
