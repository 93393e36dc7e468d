namespace PelviRen.Enums
{
    /// <summary>
    /// Zero means all operations; other values are operation type codes.
    /// </summary>
    public enum EnumTipoOperacao
    {
        TODOS = 0,
        INVESTIMENTO = 1,
        INVESTIMENTO_PROGRAMADO = 2,
        RESGATE = 3,
        RESGATE_PROGRAMADO = 4,
        REINVESTIMENTO = 5,
        TRANSFERENCIA = 6,
        RETIRADA = 7,
        DEPOSITO = 8
    }
}
