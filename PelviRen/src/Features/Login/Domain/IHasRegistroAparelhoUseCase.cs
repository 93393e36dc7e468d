using System.Threading.Tasks;

namespace PelviRen.Features.Login.Domain
{
    public interface IHasRegistroAparelhoUseCase
    {
        /// <summary>
        /// True when this device is already registered (activated) for the CPF.
        /// </summary>
        Task<bool> VerificaRegistroAparelho(string cpf);
    }
}
