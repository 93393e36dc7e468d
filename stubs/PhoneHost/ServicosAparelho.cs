// Stand-in for the Android head's platform services (PelviRen.Droid/src/Configuration/AndroidInitializer.cs,
// Dependencias/*, Helpers/SettingsHelper.cs, Notificacoes/NotificationsInterface.cs): the same services
// for a phone without a screen, registered in Prism's container and in Xamarin.Forms' DependencyService.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelviRen;
using PelviRen.Dependencias;
using PelviRen.Helpers;
using PelviRen.Notificacoes;
using PelviRen.Permissoes;
using Prism;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>
    /// Registers the platform implementations, as AndroidInitializer does for the running activity.
    /// </summary>
    public class InicializadorAparelho : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IOrientationHandler), new OrientationHandler());
            containerRegistry.RegisterInstance(typeof(IInformacaoApp), new InformacaoApp());
        }

        /// <summary>
        /// The DependencyService implementations the app fetches with DependencyService.Get.
        /// </summary>
        public static void RegistrarDependencias()
        {
            DependencyService.Register<IInformacaoApp, InformacaoApp>();
            DependencyService.Register<IOrientationHandler, OrientationHandler>();
            DependencyService.Register<IKeyboardHelper, KeyboardHelper>();
            DependencyService.Register<ISeguranca, Seguranca>();
            DependencyService.Register<INotificationManager, NotificationManager>();
            DependencyService.Register<INotificationsInterface, NotificationsInterface>();
            DependencyService.Register<ISettingsHelper, SettingsHelper>();
            DependencyService.Register<IAppTrackingTransparencyPermission, AppTrackingTransparencyPermission>();
        }
    }

    /// <summary>
    /// The installed app's version and build date.
    /// </summary>
    public class InformacaoApp : IInformacaoApp
    {
        public string ObtemVersao() => "1.0.0";

        public string ObtemDataUltimoBuild() => File.GetLastWriteTime(typeof(InformacaoApp).Assembly.Location).ToString("dd/MM/yyyy HH:mm");
    }

    /// <summary>
    /// The screen's orientation lock: there is no screen to turn, so it is said on the console.
    /// </summary>
    public class OrientationHandler : IOrientationHandler
    {
        public void ForceLandscape() => Console.WriteLine("[tela travada em paisagem]");

        public void ForcePortrait() => Console.WriteLine("[tela travada em retrato]");
    }

    public class KeyboardHelper : IKeyboardHelper
    {
        /// <summary>
        /// Does nothing, as on Android.
        /// </summary>
        public void HideKeyboard()
        {
        }
    }

    public class Seguranca : ISeguranca
    {
        /// <summary>
        /// The CPF, "@" and this phone's id, made once and kept in the app's data folder.
        /// </summary>
        public string GerarIdUnico(string cpf)
        {
            var arquivo = Path.Combine(Plataforma.PastaDados, "aparelho.id");
            if (!File.Exists(arquivo))
                File.WriteAllText(arquivo, Guid.NewGuid().ToString());
            return cpf + "@" + File.ReadAllText(arquivo).Trim();
        }

        /// <summary>
        /// Accepts a TLS server only when its public key is in the configured back-end key list (plain
        /// http to the local back end has no certificate to check).
        /// </summary>
        public void RealizarPinagemCertificadoServidor()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, certificadoServidor, cadeia, sslerror) =>
            {
                if (certificadoServidor == null)
                    return false;
                var chavesPublicas = AppSettings.ObtemChavesPublicasBackend().Select(k => k.ToUpper()).ToList();
                return chavesPublicas.Contains(certificadoServidor.GetPublicKeyString().ToUpper());
            };
        }
    }

    /// <summary>
    /// Local notifications: this phone has no notification channel to set up.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        public void Initialize()
        {
        }
    }

    public class NotificationsInterface : INotificationsInterface
    {
        /// <summary>
        /// The user allows this app's notifications.
        /// </summary>
        public bool registeredForNotifications() => true;
    }

    public class SettingsHelper : ISettingsHelper
    {
        /// <summary>
        /// Would open the system page of this app's settings.
        /// </summary>
        public void OpenAppSettings() => Console.WriteLine("[abre os ajustes do app no sistema]");
    }

    /// <summary>
    /// Tracking transparency exists only on iOS: always granted, never asked.
    /// </summary>
    public class AppTrackingTransparencyPermission : IAppTrackingTransparencyPermission
    {
        public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
    }
}
