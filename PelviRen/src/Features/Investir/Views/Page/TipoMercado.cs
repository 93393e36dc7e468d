namespace PelviRen.Features.Investir.Views.Page
{
    /// <summary>
    /// Transaction type of the bond listing (= TipoTransacao.INVESTIR).
    /// </summary>
    public enum TipoMercado
    {
        MercadoSecundario = 1
    }
}
