/*
 * Only the monthly period, explicitly 4; other period codes have no name.
 */
namespace PelviRen.Enums
{
    public enum EnumPeriodoAgendamento
    {
        MENSAL = 4
    }
}
