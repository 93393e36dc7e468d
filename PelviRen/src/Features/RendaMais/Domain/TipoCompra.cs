namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// Renda+ cart choice, sent on as "tipoInvestimento" and read back as
    /// EnumTipoInvestimentoRendaMais, so the values must stay equal.
    /// </summary>
    public enum TipoCompra
    {
        AGORA = 0,
        AGENDAR = 1,
        AGORA_AGENDAR = 2
    }
}
