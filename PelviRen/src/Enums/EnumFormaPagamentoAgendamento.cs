/*
 * A single payment method valued 1, so the default value 0 has no name.
 */
namespace PelviRen.Enums
{
    public enum EnumFormaPagamentoAgendamento
    {
        AGENTE_CUSTODIA = 1
    }
}
