/*
 * Navigation origin: operation (1) or scheduling (2); zero has no member.
 */
namespace PelviRen.Enums
{
    public enum EnumOrigemNavegacao
    {
        Operacao = 1,
        Agendamento = 2
    }
}
