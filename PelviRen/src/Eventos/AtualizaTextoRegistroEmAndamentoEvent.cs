using Prism.Events;

namespace PelviRen.Eventos
{
    /// <summary>
    /// Texto da etapa em andamento do registro do aparelho, para a tela de ativação.
    /// </summary>
    public class AtualizaTextoRegistroEmAndamentoEvent : PubSubEvent<string>
    {
    }
}
