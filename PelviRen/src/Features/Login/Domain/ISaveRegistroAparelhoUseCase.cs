using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Login.Domain
{
    public interface ISaveRegistroAparelhoUseCase
    {
        /// <summary>
        /// Registers this device for the CPF; the server e-mails the activation code.
        /// </summary>
        Task<CryptoKeyRequestResponse> RegistrarAparelho(string cpf, string senha);
    }
}
