/*
 * Implements ILoginRepository on two injected dependencies: the registration-data and
 * institution-list calls go to IServicoB3, and the device check, registration and activation go to
 * IRegistroAparelho. Each method awaits one call with its arguments as given and returns that
 * result, so nulls, failure flags and exceptions reach the use cases exactly as produced.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;
using PelviRen.Seguranca;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Data
{
    /// <summary>
    /// Forwards to IServicoB3 and IRegistroAparelho unchanged; checks are left to the use cases.
    /// </summary>
    public class LoginRepository : ILoginRepository
    {
        private readonly IServicoB3 _servicoB3;
        private readonly IRegistroAparelho _registroAparelho;

        public LoginRepository(IServicoB3 servicoB3, IRegistroAparelho registroAparelho)
        {
            _servicoB3 = servicoB3;
            _registroAparelho = registroAparelho;
        }

        public async Task<InvestorRegistrationDataResponse> GetDadosCadastrais(string cpf)
        {
            return await _servicoB3.ObterDadosCadastraisAsync(cpf);
        }

        public async Task<InvestorFinancialInstitutionResponse> GetInstituicoesFinanceirasUsuario(string cpf)
        {
            return await _servicoB3.ObterListaInstituicaoFinanceiraUsuarioAsync(cpf);
        }

        /// <summary>
        /// Unlike the two calls above, this result is a plain bool with no return code for a use
        /// case to process.
        /// </summary>
        public async Task<bool> VerificaRegistroAparelho(string cpf)
        {
            return await _registroAparelho.AparelhoPossuiRegistroAsync(cpf);
        }

        public async Task<CryptoKeyRequestResponse> RegistrarAparelho(string cpf, string senha)
        {
            return await _registroAparelho.RegistrarAparelhoAsync(cpf, senha);
        }

        public async Task<CryptoKeyConfirmationResponse> AtivarAparelho(string cpf, string senha, string codigoAtivacao)
        {
            return await _registroAparelho.AtivarAparelhoAsync(cpf, senha, codigoAtivacao);
        }
    }
}
