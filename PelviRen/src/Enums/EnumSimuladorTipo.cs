/*
 * Simulator mode: investing (0) or redeeming (1), by implicit numbering.
 */
namespace PelviRen.Enums
{
    public enum EnumSimuladorTipo
    {
        INVESTIR,
        RESGATAR
    }
}
