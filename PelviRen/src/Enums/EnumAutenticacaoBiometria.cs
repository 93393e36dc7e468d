/*
 * Biometric authentication outcomes, implicitly numbered 0 (Autenticado) through 5 (Erro).
 */
namespace PelviRen.Enums
{
    public enum EnumAutenticacaoBiometria
    {
        Autenticado,

        Cancelado,

        SelecionouUtilizarCpfSenha,

        MuitasTentativasIncorretas,

        TelaDesligou,

        Erro
    }
}
