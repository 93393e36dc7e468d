namespace PelviRen.Enums
{
    /// <summary>
    /// Schedule modality code; a fixed-period schedule is the programmed investment by value
    /// (EnumModalidadeAgendamento.INVEST_PROG_VALOR).
    /// </summary>
    public enum EnumTipoAplicacao
    {
        PERIODO_FIXO = 1
    }
}
