namespace PelviRen.Enums
{
    /// <summary>
    /// Schedule type code sent with a schedule; same code as EnumTipoAgendamento.INVESTIMENTO.
    /// </summary>
    public enum EnumAgendaPara
    {
        INVESTIMENTO = 1
    }
}
