namespace PelviRen.Features
{
    /// <summary>
    /// Operation type codes the carts send (= EnumTipoOperacao.INVESTIMENTO). It stands in
    /// PelviRen.Features so that the feature view models find it before the Models class
    /// TipoOperacao they import.
    /// </summary>
    public enum TipoOperacao
    {
        Investimento = 1,
        COMPRA = 1
    }
}
