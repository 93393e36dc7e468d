/*
 * Runs the password step on top of LoginBaseViewModel, which holds CpfUsuario, SenhaUsuario,
 * TelaDestinoAposLogin and ProcessarLoginAsync. A new navigation loads the CPF and destination and
 * decides which biometric controls to show. A return navigation carrying an activation or
 * password-change flag runs the same login again. Every login attempt goes through
 * ExecuteEntrarAsync, which authenticates, may record the biometric choice, and hands the token to
 * the base class.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Login.Domain;
using PelviRen.Seguranca;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Views.ViewModel
{
    /// <summary>
    /// Second login step: the password for the CPF typed before. It also offers biometric login,
    /// the switch that turns it on, and the forgotten-password page. After a device activation or
    /// an expired-password change it logs in again on its own.
    /// </summary>
    public class LoginSenhaViewModel : LoginBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Only used to ask whether the device has biometric hardware at all.
        /// </summary>
        private readonly IBiometria _biometria;

        /// <summary>
        /// True when biometric login can be offered for this CPF; set in AtualizarBiometriaAsync.
        /// </summary>
        private bool _isBiometriaLigada;
        public bool IsBiometriaLigada
        {
            get { return _isBiometriaLigada; }
            set { SetProperty(ref _isBiometriaLigada, value); }
        }

        /// <summary>
        /// Shown when the device supports biometrics but it is not on for this CPF, so the user can
        /// opt in.
        /// </summary>
        private bool _exibirSwitchBiometrico;
        public bool ExibirSwitchBiometrico
        {
            get { return _exibirSwitchBiometrico; }
            set { SetProperty(ref _exibirSwitchBiometrico, value); }
        }

        /// <summary>
        /// Bound to the opt-in switch; it is saved as a setting in ExecuteEntrarAsync, not when
        /// toggled.
        /// </summary>
        private bool _isSwitchBiometriaLigado;
        public bool IsSwitchBiometriaLigado
        {
            get { return _isSwitchBiometriaLigado; }
            set { SetProperty(ref _isSwitchBiometriaLigado, value); }
        }

        public TDCommand EntrarCommand => new TDCommand(async () => await ExecuteEntrarAsync());

        public TDCommand EsqueciSenhaCommand => new TDCommand(async () =>
            await _navigationService.NavigateAsync("EsqueceuSenhaPage", new NavigationParameters { { "paramCpfLogin", CpfUsuario } }));

        /// <summary>
        /// Hands the destination to the biometric page, so that path lands on the same screen as a
        /// password login.
        /// </summary>
        public TDCommand EscanearBiometriaCommand => new TDCommand(async () =>
            await _navigationService.NavigateAsync("LoginComBiometriaPage", new NavigationParameters { { "paramTelaDestinoAposLogin", TelaDestinoAposLogin } }));

        public TDCommand SelecionarBiometriaCommand => new TDCommand(async () => await ExecuteSelecionarBiometriaAsync());

        public LoginSenhaViewModel(IPageDialogService pageDialogService, INavigationService navigationService, IDadosSettings dadosSettings,
                                   ITelemetria telemetria, IDadosSessao dadosSessao, IEventAggregator eventAggregator, IHasRegistroAparelhoUseCase hasRegistroAparelhoUseCase,
                                   IDadosSeguranca dadosSeguranca, IServicoAutenticacao servicoAutenticacao, IGetDadosCadastraisUseCase getDadosCadastraisUseCase, IGetInstituicoesFinanceirasUseCase getInstituicoesFinanceirasUseCase,
                                   IBiometria biometria)
        : base(pageDialogService, navigationService, dadosSettings, telemetria, dadosSessao, eventAggregator, hasRegistroAparelhoUseCase, dadosSeguranca, servicoAutenticacao, getDadosCadastraisUseCase, getInstituicoesFinanceirasUseCase)
        {
            _biometria = biometria;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        /// <summary>
        /// On a New navigation the early return skips the re-login branches, so the activation and
        /// password-change flags are only read on other modes, such as coming back to this page.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                CpfUsuario = (string)parameters["paramCpfLogin"];
                TelaDestinoAposLogin = parameters["paramTelaDestinoAposLogin"] as string;
                await AtualizarBiometriaAsync();
                return;
            }

            // Back from the device activation: the same password is tried again.
            if (parameters.ContainsKey("paramAtivacaoRealizadaSucesso"))
            {
                await ExecuteEntrarAsync();
            }
            // Back from the expired-password change: the login goes on with the new password.
            else if (parameters.ContainsKey("paramAlteracaoSenhaSucesso"))
            {
                // SenhaUsuario still holds the expired password, so it is replaced before the
                // retry; the activation branch keeps the one already typed.
                SenhaUsuario = (string)parameters["paramAlteracaoSenhaNovaSenha"];
                await ExecuteEntrarAsync();
            }
        }

        private async Task AtualizarBiometriaAsync()
        {
            var isAparelhoComBiometria = await _biometria.AparelhoPossuiBiometriaAsync();
            // Biometric login replays the stored password of the last user, so it is offered only
            // for that CPF.
            IsBiometriaLigada = isAparelhoComBiometria && _dadosSettings.IsBiometriaLigada() && CpfUsuario == _dadosSettings.ObtemCpfUltimoUsuario();
            // Example: a device with biometrics, the setting on and the same CPF gives
            // IsBiometriaLigada true and no switch; a different CPF gives false and shows the
            // switch.
            ExibirSwitchBiometrico = isAparelhoComBiometria && !IsBiometriaLigada;
        }

        private async Task ExecuteEntrarAsync()
        {
            await doAsync(async () =>
            {
                var tokenResponse = await _servicoAutenticacao.LoginAsync(CpfUsuario, SenhaUsuario);

                // The switch only counts once the password is right.
                if (IsSwitchBiometriaLigado && tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_SUCESSO))
                {
                    _dadosSettings.SalvarUsarBiometria(true);
                }

                // Every status returned is passed on here, not just success, so non-success
                // outcomes are handled in the base class rather than in this method.
                await ProcessarLoginAsync(tokenResponse, CpfUsuario, TelaDestinoAposLogin);
            });
        }

        private async Task ExecuteSelecionarBiometriaAsync()
        {
            // Only a confirmation message; the setting itself is saved on the next successful
            // login from this page.
            if (IsSwitchBiometriaLigado)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Você poderá utilizar o leitor de digital na próxima vez em que for entrar no aplicativo.", "OK");
            }
        }
    }
}
