namespace PelviRen.Features.Investir.Views.Page
{
    /// <summary>
    /// Index of the cart's date picker: 0 a single date, 1 monthly purchases.
    /// </summary>
    public enum TipoAgendamentoInvestimento
    {
        InvestDataEspecifica = 0,
        CompraAgendada = 1,
        AgendamentosMensais = 1
    }
}
