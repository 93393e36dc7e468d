namespace PelviRen.Enums
{
    /// <summary>
    /// Zero means all types and serves as the no-filter choice.
    /// </summary>
    public enum EnumTipoAgendamento
    {
        TODOS = 0,
        INVESTIMENTO = 1,
        RESGATE = 2,
        REINVESTIMENTO = 3
    }
}
