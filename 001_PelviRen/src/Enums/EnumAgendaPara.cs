namespace PelviRen.Enums
{
    /// <summary>
    /// What a schedule is for (= EnumTipoAgendamento.INVESTIMENTO).
    /// </summary>
    public enum EnumAgendaPara
    {
        INVESTIMENTO = 1
    }
}
