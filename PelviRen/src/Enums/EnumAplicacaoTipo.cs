/*
 * Single application (0) versus monthly contributions (1), by implicit numbering.
 */
namespace PelviRen.Enums
{
    public enum EnumAplicacaoTipo
    {
        APLICACAO_UNICA,
        APORTES_MENSAIS
    }
}
