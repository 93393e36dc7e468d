/*
 * Starts the Prism-based Xamarin.Forms application, registering dependencies and then running a
 * fixed startup sequence before showing the first page. OnInitialized loads the UI and SVG assets,
 * starts the notification manager, and compares the stored app version with the running one. When
 * the versions differ, it clears offline data and migrates secure storage before saving the new
 * version. It then clears the last login method, records tracking-permission flags in the
 * settings, and navigates to the configured initial page.
 */
using Prism;
using Prism.Ioc;
using PelviRen.Configuration;
using PelviRen.DadosLocais;
using Prism.Services.Dialogs;
using Prism.Services;
using PelviRen.Notificacoes;
using Xamarin.Essentials;
using PelviRen.Dependencias;
using System.Threading.Tasks;
using Xamarin.Forms.Svg;
using PelviRen.Permissoes;
using Xamarin.Forms;
using PelviRen.Converters;

namespace PelviRen
{
    public partial class App
    {
        IDialogService _dialogService;
        IPageDialogService _pageDialogService;

        IDadosSettings _dadosSettings;

        IDadosSessao _dadosSessao;

        /// <summary>
        /// Each of these services is resolved from the container on first access and then cached in
        /// its backing field.
        /// </summary>
        public IDialogService DialogService => _dialogService ?? (_dialogService = Container.Resolve<IDialogService>());

        public IPageDialogService PageDialogService => _pageDialogService ?? (_pageDialogService = Container.Resolve<IPageDialogService>());

        public IDadosSettings DadosSettings
        {
            get { return _dadosSettings ?? (_dadosSettings = Container.Resolve<IDadosSettings>()); }
        }
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            DependencyInjectionConfiguration.RegisterTypesForInjection(containerRegistry);
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            SvgImageSource.RegisterAssembly();
            DependencyService.Get<INotificationManager>().Initialize();
            var versaoApp = Container.Resolve<IInformacaoApp>().ObtemVersao();
            var dadosSettings = Container.Resolve<IDadosSettings>();
            _dadosSessao = Container.Resolve<IDadosSessao>();
            // Adjustments run before the new version is saved. If they throw, the save is never
            // reached, so the migration is tried again on the next launch.
            if (!dadosSettings.ObtemVersaoApp().Equals(versaoApp))
            {
                await RealizaAjustesQuandoMudaVersaoAsync();
            }

            dadosSettings.SalvarVersaoApp(versaoApp);
            // This runs on every launch, so a stored login method never carries over to the next
            // session.
            _dadosSessao.LimparUltimaFormaDeLogin();

            await VerificarPermissoesSistemicas(dadosSettings);


            // Navigation waits until the permission flags have been written, so the first page
            // sees settings that are already up to date.
            await NavigationService.NavigateAsync("Menu/TDNavigationPage/" + AppSettings.TelaInicial);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        private async Task VerificarPermissoesSistemicas(IDadosSettings settings)
        {
            // Once the request flag is set, every later launch skips the whole check.
            if (settings.JaPediuPermissoes())
            {
                return;
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (!settings.JaSolicitouPermissaoParaTrack())
                {
                    // The tracking permission is resolved only on iOS. A null result skips the
                    // status check and leaves both flags unset.
                    var appTrackingPermission = Container.Resolve<IAppTrackingTransparencyPermission>();
                    if (appTrackingPermission != null)
                    {
                        var status = await appTrackingPermission.CheckStatusAsync();
                        if (status == PermissionStatus.Granted)
                        {
                            settings.SetarPermissaoTrack(true);
                            settings.SetarSolicitouPermissaoParaTrack(true);
                        }
                    }
                }
            }
            else
            {
                // Other platforms get both flags set without any check, so the request flag is set
                // on their first launch.
                settings.SetarPermissaoTrack(true);
                settings.SetarSolicitouPermissaoParaTrack(true);
            }
            // On iOS this flag is set only when the status was Granted. Any other
            // status leaves both flags unset, so the check runs again on the next launch.
            if (settings.JaSolicitouPermissaoParaTrack())
            {
                settings.SetarPedidoDePermissoesFeito();
            }
        }

        private async Task RealizaAjustesQuandoMudaVersaoAsync()
        {
            var dadosSettings = Container.Resolve<IDadosSettings>();
            dadosSettings.LimparInformacoesOffline();
            // Offline data is cleared first, and only then is secure storage converted to the new
            // format.
            await DadosSeguranca.MigraStorageParaNovoFormato();
        }
    }
}
