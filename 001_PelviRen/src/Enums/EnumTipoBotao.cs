namespace PelviRen.Enums
{
    /// <summary>
    /// Visual button styles selected by the view.
    /// </summary>
    public enum EnumTipoBotao
    {
        DESABILITADO,
        PRIMARIO,
        SECUNDARIO,
        SELECIONADO,
        AVISO,
        PRIMARIO_FUNDO_ESCURO,
        SELECIONADO_FUNDO_ESCURO_SELECIONADO,

        // Names some view models use for the styles above.
        Selecionado = SELECIONADO,
        Nao_Selecionado = PRIMARIO,
        REMOVER_CARRINHO = SELECIONADO,
        COMPRA_VENDA_PADRAO = PRIMARIO,
        Confirmar = SELECIONADO,
        Secundario = SECUNDARIO,
        Login = PRIMARIO,
        Desabilitado = DESABILITADO
    }
}
