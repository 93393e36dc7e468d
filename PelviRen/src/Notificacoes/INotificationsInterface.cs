namespace PelviRen.Notificacoes
{
    public interface INotificationsInterface
    {
        /// <summary>
        /// Se o usuário permite notificações para o aplicativo.
        /// </summary>
        bool registeredForNotifications();
    }
}
