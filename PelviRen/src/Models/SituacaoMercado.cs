namespace PelviRen.Models
{
    /// <summary>
    /// Mercado.Situacao codes (see the Mercado.SITUACAO_* constants). 4 is the market closed for
    /// the day, when only scheduling is possible.
    /// </summary>
    public enum SituacaoMercado
    {
        APURACAO = 1,
        MAIS_DEMANDA = 2,
        INDISPONIVEL = 3,
        EMERGENCIA = 4,
        MercadoEncerrado = 4
    }
}
