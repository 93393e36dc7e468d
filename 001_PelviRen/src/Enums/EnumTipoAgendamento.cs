namespace PelviRen.Enums
{
    /// <summary>
    /// Zero means all types and serves as the no-filter choice.
    /// </summary>
    public enum EnumTipoAgendamento
    {
        TODOS = 0,
        INVESTIMENTO = 1,
        RESGATE = 2,
        REINVESTIMENTO = 3,

        // Schedule kinds by how the bonds are sent: investment by value, redemption by quantity.
        Valor = INVESTIMENTO,
        Quantidade = RESGATE
    }
}
