/*
 * Confirmation flow kind: investment (0), scheduling (1) or redemption (2).
 */
namespace PelviRen.Enums
{
    public enum EnumFluxoConfirmacao
    {
        Investimento,
        Agendamento,
        Resgate
    }
}
