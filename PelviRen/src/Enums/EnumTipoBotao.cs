/*
 * Visual button styles, implicitly numbered 0 (DESABILITADO) through 6.
 */
namespace PelviRen.Enums
{
    public enum EnumTipoBotao
    {
        DESABILITADO,
        PRIMARIO,
        SECUNDARIO,
        SELECIONADO,
        AVISO,
        PRIMARIO_FUNDO_ESCURO,
        SELECIONADO_FUNDO_ESCURO_SELECIONADO
    }
}
