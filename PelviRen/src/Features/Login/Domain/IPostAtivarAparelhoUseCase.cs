using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Login.Domain
{
    public interface IPostAtivarAparelhoUseCase
    {
        /// <summary>
        /// Activates this device with the code received by e-mail.
        /// </summary>
        Task<CryptoKeyConfirmationResponse> AtivarAparelho(string cpf, string senha, string codigoAtivacao);
    }
}
