namespace PelviRen.Features.Consulta.ViewModels
{
    /// <summary>
    /// What ConsultaDetalheOperacaoPage expects of its binding context; the page reads its
    /// values through bindings only.
    /// </summary>
    public interface IConsultaDetalheOperacaoPageModel
    {
    }
}
