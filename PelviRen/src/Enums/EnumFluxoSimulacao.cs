/*
 * Distinguishes a first calculation (0) from a recalculation (1).
 */
namespace PelviRen.Enums
{
    public enum EnumFluxoSimulacao
    {
        CALCULAR,
        RECALCULAR
    }
}
