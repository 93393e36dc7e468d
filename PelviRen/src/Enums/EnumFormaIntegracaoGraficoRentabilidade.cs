/*
 * Selects the legacy or the API source for the profitability chart.
 */
namespace PelviRen.Enums
{
    public enum EnumFormaIntegracaoGraficoRentabilidade
    {
        Legado,
        API
    }
}
