namespace PelviRen.Helpers
{
    public interface ISettingsHelper
    {
        /// <summary>
        /// Abre os ajustes do aplicativo no sistema (permissões e notificações).
        /// </summary>
        void OpenAppSettings();
    }
}
