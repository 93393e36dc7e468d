namespace PelviRen.Enums
{
    /// <summary>
    /// Tab of the history screen; the values are the ConverterParameter/CommandParameter of the
    /// tabs in ConsultaPage.xaml.
    /// </summary>
    public enum EnumTipoConsulta
    {
        Operacao = 1,
        Agendamento = 2
    }
}
