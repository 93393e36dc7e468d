namespace PelviRen.Enums
{
    /// <summary>
    /// Payment form codes; only custody agent is defined.
    /// </summary>
    public enum EnumFormaPagamentoAgendamento
    {
        AGENTE_CUSTODIA = 1,
        // The custody agent debits the investor's bank account; no other code is known.
        ContaBancaria = AGENTE_CUSTODIA
    }
}
