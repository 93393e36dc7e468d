/*
 * Holds query filter choices: operation type, start and end dates as text, protocol number and the
 * chosen institution.
 */
namespace PelviRen.Models
{
    public class FiltroConsulta
    {
        public string TipoOperacao { get; set; }
        public string DataInicio { get; set; }
        public string DataFim { get; set; }
        public string NumeroProtocolo { get; set; }
        public InstituicaoFinanceira InstituicaoSelecionada { get; set; }
    }
}
