/*
 * Detects device biometrics and runs biometric authentication with an enum result.
 */
using System.Threading.Tasks;
using PelviRen.Enums;

namespace PelviRen.Servicos
{
    public interface IBiometria
    {
        Task<bool> AparelhoPossuiBiometriaAsync();

        Task<EnumAutenticacaoBiometria> AutenticarAsync();
    }
}
