namespace PelviRen.Notificacoes
{
    /// <summary>
    /// Notificações locais do aparelho; cada plataforma registra a sua no DependencyService.
    /// </summary>
    public interface INotificationManager
    {
        void Initialize();
    }
}
