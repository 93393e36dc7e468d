/*
 * Schedule duration codes 1 to 9 with explicit values. None is 0, so
 * default(EnumDuracaoAgendamento) matches no named member.
 */
namespace PelviRen.Enums
{
    public enum EnumDuracaoAgendamento
    {
        APENAS_INVESTIMENTO = 1,
        ATE_A_DATA = 2,
        ATE_NUM_OPER_PROG_INVESTIMENTO = 3,
        ATE_VALOR_TOTAL_INVEST_TIT_PUB = 4,
        ATE_SOMA_INVEST_PROG = 5,
        ATE_CANC_PROG = 6,
        REPETIR_REINV_ATE_DATA = 7,
        REPETIR_INV_ATE_CANC = 8,
        APENAS_RESGATE = 9
    }
}
