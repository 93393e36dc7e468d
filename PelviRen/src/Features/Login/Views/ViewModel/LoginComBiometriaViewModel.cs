/*
 * Logs the last user back in with device biometrics. After a successful prompt it reads the stored
 * password for the CPF saved in settings and replays it through the authentication service. A
 * successful token is handed to the base class's ProcessarLoginAsync. Initialization closes an
 * expired session, keeps the requested destination for new navigations, and switches to the plain
 * login page when the device has no biometrics. Every arrival on the page starts the prompt,
 * except a back navigation that is passing through after a login further on.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Eventos;
using PelviRen.Features.Login.Domain;
using PelviRen.Seguranca;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Views.ViewModel
{
    public class LoginComBiometriaViewModel : LoginBaseViewModel, IInitializeAsync, INavigatedAware
    {
        private readonly IBiometria _biometria;

        public LoginComBiometriaViewModel(IPageDialogService pageDialogService, IGetDadosCadastraisUseCase getDadosCadastraisUseCase, IGetInstituicoesFinanceirasUseCase getInstituicoesFinanceirasUseCase, INavigationService navigationService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, IEventAggregator eventAggregator, IHasRegistroAparelhoUseCase hasRegistroAparelhoUseCase, ITelemetria telemetria, IDadosSeguranca dadosSeguranca, IServicoAutenticacao servicoAutenticacao, IBiometria biometria) : base(pageDialogService, navigationService, dadosSettings, telemetria, dadosSessao, eventAggregator, hasRegistroAparelhoUseCase, dadosSeguranca, servicoAutenticacao, getDadosCadastraisUseCase, getInstituicoesFinanceirasUseCase)
        {
            _biometria = biometria;
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Equals(true) compares the boxed value, so a parameter holding anything other than a
            // bool true does not end the session.
            if (parameters != null && parameters.ContainsKey("paramSessaoExpirada") && parameters["paramSessaoExpirada"].Equals(true))
            {
                _dadosSessao?.FinalizarSessao();
                _eventAggregator.GetEvent<NotificaMenuEvent>().Publish();
            }

            // Only a new navigation sets the destination; a back navigation keeps the value from
            // the earlier visit.
            if (parameters.GetNavigationMode() == NavigationMode.New) { TelaDestinoAposLogin = (string)parameters["paramTelaDestinoAposLogin"]; }

            // Without biometric hardware, the biometric setting is switched off and the stored
            // password for the last CPF is removed, so this page cannot replay it again. The stack
            // is then reset to the plain login page.
            if (await _biometria.AparelhoPossuiBiometriaAsync() == false)
            {
                DadosSettings.SalvarUsarBiometria(false);
                await _dadosSeguranca.LimparSenhaUsuarioAsync(DadosSettings.ObtemCpfUltimoUsuario());
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/LoginPage");
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        /// <summary>
        /// The method is async void because of INavigatedAware, so exceptions outside
        /// ExibeAutenticacaoBiometriaAsync's own try block are not returned to Prism.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // After a login made further on, the way back continues to the screen that asked for it.
            if (parameters.ContainsKey("paramBackOrigemLogin"))
            {
                await VoltarAposLoginAsync();
                return;
            }

            // The expired password was just changed: the stored one is replaced before it is replayed.
            if (parameters.ContainsKey("paramAlteracaoSenhaSucesso"))
            {
                // The new password replaces the stored one, so the next biometric login replays
                // the password that was just set.
                await _dadosSeguranca.SalvarSenhaUsuarioAsync(DadosSettings.ObtemCpfUltimoUsuario(), (string)parameters["paramAlteracaoSenhaNovaSenha"]);
            }

            await ExibeAutenticacaoBiometriaAsync();
        }

        private async Task ExibeAutenticacaoBiometriaAsync()
        {
            // The prompt is awaited before IsBusy is raised, so the busy indicator does not cover
            // the prompt, and an exception from AutenticarAsync occurs outside the try block.
            var resultadoAutenticacaoBiometria = await _biometria.AutenticarAsync();
            IsBusy = true;

            try
            {
                if (resultadoAutenticacaoBiometria.Equals(EnumAutenticacaoBiometria.Autenticado))
                {
                    await ProcessaBiometriaOkAsync();
                }
                else
                {
                    await ProcessaBiometriaNaoOkAsync(resultadoAutenticacaoBiometria);
                }
            }
            catch (Exception ex)
            {
                // Errors from either branch are logged with the class name as a tag and not
                // rethrown, and IsBusy is cleared in the finally block.
                _telemetria.LogarErro($"[{this.GetType().Name}]", ex, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The stored password is copied into _senhaUsuario only on success, because the base class
        /// saves that field again. The other statuses are handled here rather than in the base
        /// class, so the session is not closed and the activation check does not run for them.
        /// </summary>
        private async Task ProcessaBiometriaOkAsync()
        {
            var cpfUltimoUsuarioLogado = DadosSettings.ObtemCpfUltimoUsuario();
            var senhaUsuario = await _dadosSeguranca.ObterSenhaUsuarioAsync(cpfUltimoUsuarioLogado);
            var tokenResponse = await _servicoAutenticacao.LoginAsync(cpfUltimoUsuarioLogado, senhaUsuario);

            if (tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_SUCESSO))
            {
                _senhaUsuario = senhaUsuario;
                await ProcessarLoginAsync(tokenResponse, cpfUltimoUsuarioLogado, TelaDestinoAposLogin);
            }
            else if (tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_ATUALIZAR_APP))
            {
                await SolicitarAtualizacaoAppAsync();
            }
            else if (tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_ERRO_GERAL_VERIFICAR_TELEMETRIA))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
            }
            else if (tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_SENHA_EXPIRADA))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Agora defina uma nova senha para prosseguir com o acesso.", "OK");
                DadosSettings.SalvarCpfUltimoUsuario(cpfUltimoUsuarioLogado);
                SenhaUsuario = string.Empty;
                await _navigationService.NavigateAsync("AlteracaoSenhaExpiradaPage");
            }
            else
            {
                // Every remaining status, invalid credentials included, is taken to mean the
                // stored password is out of date, so biometrics are switched off and the stack is
                // reset to the login page.
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Sua identificação biométrica está vinculada a uma senha inválida. Será necessário logar utilizando a nova senha.", "OK");
                DadosSettings.SalvarUsarBiometria(false);
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/LoginPage");
            }
        }

        private async Task ProcessaBiometriaNaoOkAsync(EnumAutenticacaoBiometria resultadoAutenticacaoBiometria)
        {
            // Too many attempts and a screen switch-off both keep biometrics on and return to the
            // start screen; a cancel pushes the login page with paramManterBiometriaLigada.
            if (resultadoAutenticacaoBiometria.Equals(EnumAutenticacaoBiometria.MuitasTentativasIncorretas))
            {
                await NavegaTelaInicioNaoLogadoComBiometriaLigada();
            }
            else if (resultadoAutenticacaoBiometria.Equals(EnumAutenticacaoBiometria.Cancelado))
            {
                var parametros = new NavigationParameters() { { "paramManterBiometriaLigada", true } };
                await _navigationService.NavigateAsync("LoginPage", parametros);
            }
            else if (resultadoAutenticacaoBiometria.Equals(EnumAutenticacaoBiometria.TelaDesligou))
            {
                await NavegaTelaInicioNaoLogadoComBiometriaLigada();
            }
            else
            {
                // Any other result opens the prompt again through a nested call, with no count
                // kept; the inner call clears IsBusy in its own finally block before the outer one
                // does.
                await ExibeAutenticacaoBiometriaAsync();
            }
        }

        private async Task NavegaTelaInicioNaoLogadoComBiometriaLigada()
        {
            DadosSettings.SalvarUsarBiometria(true);
            // AppSettings.TelaInicial is appended as the page name, and the absolute address
            // replaces the whole navigation stack.
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/" + AppSettings.TelaInicial);
        }
    }
}
