/*
 * Two schedule modality codes, 1 and 4; the values 2 and 3 have no name.
 */
namespace PelviRen.Enums
{
    public enum EnumModalidadeAgendamento
    {
        INVEST_PROG_VALOR = 1,
        RESG_PROG_QTD = 4
    }
}
