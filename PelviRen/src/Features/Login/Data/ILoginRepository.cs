using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Login.Data
{
    /// <summary>
    /// Investor data read right after login, and registration of this device for the CPF.
    /// </summary>
    public interface ILoginRepository
    {
        Task<InvestorRegistrationDataResponse> GetDadosCadastrais(string cpf);

        Task<InvestorFinancialInstitutionResponse> GetInstituicoesFinanceirasUsuario(string cpf);

        /// <summary>
        /// Local check: true when a client certificate is stored for the CPF.
        /// </summary>
        Task<bool> VerificaRegistroAparelho(string cpf);

        /// <summary>
        /// Sends the device's certificate request; the server e-mails an activation code.
        /// </summary>
        Task<CryptoKeyRequestResponse> RegistrarAparelho(string cpf, string senha);

        Task<CryptoKeyConfirmationResponse> AtivarAparelho(string cpf, string senha, string codigoAtivacao);
    }
}
