namespace PelviRen.Enums
{
    /// <summary>
    /// Renda+ purchase mode passed from the cart to the summary as "tipoInvestimento"; the values
    /// are the cart's radio button values (buy now, schedule, both).
    /// </summary>
    public enum EnumTipoInvestimentoRendaMais
    {
        AGORA = 0,
        AGENDAR = 1,
        AGENDAR_E_AGORA = 2
    }
}
