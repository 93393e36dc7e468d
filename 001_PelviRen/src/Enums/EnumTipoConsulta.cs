namespace PelviRen.Enums
{
    /// <summary>
    /// Tabs of the history screen; the values match the converter parameters in ConsultaPage.xaml.
    /// </summary>
    public enum EnumTipoConsulta
    {
        Operacao = 1,
        Agendamento = 2
    }
}
