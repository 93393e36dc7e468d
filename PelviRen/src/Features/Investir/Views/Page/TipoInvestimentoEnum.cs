namespace PelviRen.Features.Investir.Views.Page
{
    /// <summary>
    /// The cart's "when" choice: buy now or on a chosen date.
    /// </summary>
    public enum TipoInvestimentoEnum
    {
        TipoInvestimentoImediato = 0,
        TipoInvestimentoDataEspecifica = 1
    }
}
