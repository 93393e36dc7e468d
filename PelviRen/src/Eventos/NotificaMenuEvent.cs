using Prism.Events;

namespace PelviRen.Eventos
{
    /// <summary>
    /// Avisa o menu que o login mudou, para que ele se monte de novo.
    /// </summary>
    public class NotificaMenuEvent : PubSubEvent
    {
    }
}
