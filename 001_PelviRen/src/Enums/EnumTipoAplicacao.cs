namespace PelviRen.Enums
{
    /// <summary>
    /// Schedule modality of a purchase (= EnumModalidadeAgendamento.INVEST_PROG_VALOR).
    /// </summary>
    public enum EnumTipoAplicacao
    {
        PERIODO_FIXO = 1
    }
}
