namespace PelviRen.Enums
{
    /// <summary>
    /// Same values as TipoCompra, which the Renda+ cart writes.
    /// </summary>
    public enum EnumTipoInvestimentoRendaMais
    {
        AGORA = 0,
        AGENDAR = 1,
        AGENDAR_E_AGORA = 2
    }
}
