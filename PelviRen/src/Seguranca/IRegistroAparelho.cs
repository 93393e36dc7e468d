/*
 * Contract for device registration by CPF: checking for an existing registration, registering with
 * the password, then activating with an activation code.
 */
using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Seguranca
{
    public interface IRegistroAparelho
    {
        Task<bool> AparelhoPossuiRegistroAsync(string cpf);

        Task<CryptoKeyRequestResponse> RegistrarAparelhoAsync(string cpf, string senha);

        Task<CryptoKeyConfirmationResponse> AtivarAparelhoAsync(string cpf, string senha, string codigoAtivacao);
    }
}
