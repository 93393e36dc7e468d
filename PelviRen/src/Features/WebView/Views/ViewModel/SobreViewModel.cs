/*
 * Feeds the About page with version and build strings built once in the constructor. Its commands
 * open the store link, share it, clear offline data and, in the certification environment, show
 * the session token. A further command resets the activation for the value typed into
 * Temp_CpfLimparAtivacao. The four endpoint properties read and write AppSettings directly, so an
 * edit changes the shared setting the rest of the app reads. IsAmbienteCertificacao is read again
 * from AppSettings on each get.
 */
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Dependencias;
using PelviRen.Enums;
using PelviRen.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Features.WebView.Views.ViewModel
{
    /// <summary>
    /// About page: app version and build date, rate the app, recommend it, clear the offline data.
    /// In the certification environment only, it also shows the current token and lets the
    /// tester change the service addresses and clear a device activation.
    /// </summary>
    public class SobreViewModel : TDBaseViewModel
    {
        private readonly IDadosSeguranca _dadosSeguranca;
        private readonly IDadosSessao _dadosSessao;

        public string VersaoApp { get; }
        public string AlteradoEm { get; }

        public bool IsAmbienteCertificacao => AppSettings.AMBIENTE_APP == EnumAmbiente.CERTIFICACAO;

        /// <summary>
        /// The setter writes straight into AppSettings and raises no change notification; the same
        /// holds for the three endpoint properties below.
        /// </summary>
        public string UrlTemp_ENDPOINT_BASE_REGISTRO_ATIVACAO
        {
            get { return AppSettings.ENDPOINT_BASE_REGISTRO_ATIVACAO; }
            set { AppSettings.ENDPOINT_BASE_REGISTRO_ATIVACAO = value; }
        }

        public string UrlTemp_ENDPOINT_BASE_OAUTH
        {
            get { return AppSettings.ENDPOINT_BASE_AUTENTICACAO_OAUTH; }
            set { AppSettings.ENDPOINT_BASE_AUTENTICACAO_OAUTH = value; }
        }

        public string UrlTemp_ENDPOINT_BASE_FUNCIONAIS
        {
            get { return AppSettings.ENDPOINT_BASE_FUNCIONAIS; }
            set { AppSettings.ENDPOINT_BASE_FUNCIONAIS = value; }
        }

        public string UrlTemp_ENDPOINT_ENDPOINT_BASE_SIMULADOR
        {
            get { return AppSettings.ENDPOINT_BASE_SIMULADOR; }
            set { AppSettings.ENDPOINT_BASE_SIMULADOR = value; }
        }

        private string _temp_CpfLimparAtivacao;
        public string Temp_CpfLimparAtivacao
        {
            get { return _temp_CpfLimparAtivacao; }
            set { SetProperty(ref _temp_CpfLimparAtivacao, value); }
        }

        /// <summary>
        /// The store address comes from the inherited ObtemUrlAppLoja, and IndiqueAmigoCommand
        /// reuses it in the shared text.
        /// </summary>
        public TDCommand AvaliarAppCommand => new TDCommand(async () => await Browser.OpenAsync(ObtemUrlAppLoja()));

        public TDCommand IndiqueAmigoCommand => new TDCommand(async () =>
            await Share.RequestAsync(new ShareTextRequest { Title = "DrataDex", Text = "Conheça o aplicativo oficial do DrataDex: " + ObtemUrlAppLoja() }));

        public TDCommand LimpaCacheCommand => new TDCommand(async () => await ExecuteLimparCacheAsync());

        public TDCommand AlertaTokenCommand => new TDCommand(async () => await ExecuteAlertaTokenAsync());

        public TDCommand TempLimparAtivacaoCommand => new TDCommand(async () => await ExecuteLimparAtivacaoAsync());

        public SobreViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
                              IInformacaoApp informacaoApp, IDadosSeguranca dadosSeguranca, IDadosSessao dadosSessao) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSeguranca = dadosSeguranca;
            _dadosSessao = dadosSessao;
            // Both strings are built only here; they are get-only, so they stay fixed while the
            // view model lives.
            VersaoApp = "Versão " + informacaoApp.ObtemVersao();
            AlteradoEm = "Alterado em " + informacaoApp.ObtemDataUltimoBuild();
        }

        private async Task ExecuteLimparCacheAsync()
        {
            // The offline data is cleared before the alert, so the message appears only after that
            // call returns.
            _dadosSettings.LimparInformacoesOffline();
            await _pageDialogService.DisplayAlertAsync("DrataDex", "Dados armazenados no aparelho foram removidos.", "OK");
        }

        private async Task ExecuteAlertaTokenAsync()
        {
            // Outside certification this returns without any dialog, so the token is shown only in
            // that environment.
            if (!IsAmbienteCertificacao) { return; }

            await _pageDialogService.DisplayAlertAsync("Token", _dadosSessao.ObterTokenAutenticacaoCorrente(), "OK");
        }

        private async Task ExecuteLimparAtivacaoAsync()
        {
            // The typed value goes through RetirarCaracteresNaoNumericos before the reset. The
            // success alert follows the awaited reset without looking at any result from it.
            await _dadosSeguranca.ResetarDadosSeguranca(PelviRen.Utils.UtilFormatacao.RetirarCaracteresNaoNumericos(Temp_CpfLimparAtivacao));
            await _pageDialogService.DisplayAlertAsync("DrataDex", "Ativação removida.", "OK");
        }
    }
}
