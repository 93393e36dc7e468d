/*
 * Three date choices for scheduling, implicitly numbered 0, 1 and 2.
 */
namespace PelviRen.Enums
{
    public enum EnumDataAgendamento
    {
        Hoje,
        AgendamentoUnico,
        AgendamentosMensais
    }
}
