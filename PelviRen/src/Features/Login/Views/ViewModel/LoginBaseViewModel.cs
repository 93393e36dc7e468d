/*
 * Shared login handling for the login view models. ProcessarLoginAsync branches on the StatusLogin
 * of a token response. On success it saves the CPF and password, opens a session filled with
 * registration data and a name-sorted list of financial institutions, and notifies the menu unless
 * mock mode is on. It then goes back toward the screen that asked for the login, or to the
 * logged-in home. On failure it closes the session and gives each status its own alert or
 * navigation. The device activation page is opened for invalid credentials from an unregistered
 * device. Subclasses must set the CPF and password fields first, because both values are read from
 * those fields and not from the response.
 */
using Microsoft.AppCenter.Analytics;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using PelviRen.Eventos;
using PelviRen.Features.Login.Domain;
using PelviRen.Models;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Login.Views.ViewModel
{
    public class LoginBaseViewModel : TDBaseViewModel
    {
        /// <summary>
        /// Protected so subclasses can assign it directly, which skips SetProperty and raises no
        /// PropertyChanged.
        /// </summary>
        protected string _cpfUsuario;
        public string CpfUsuario
        {
            get { return _cpfUsuario; }
            set { SetProperty(ref _cpfUsuario, value); }
        }

        protected string _senhaUsuario;
        public string SenhaUsuario
        {
            get { return _senhaUsuario; }
            set { SetProperty(ref _senhaUsuario, value); }
        }

        /// <summary>
        /// Replaced on every ProcessarLoginAsync call; null or empty leads to the logged-in home,
        /// and "tela_anterior" matters only when there is no page to go back to.
        /// </summary>
        protected string TelaDestinoAposLogin { get; set; }

        protected readonly IDadosSessao _dadosSessao;
        protected readonly IEventAggregator _eventAggregator;
        protected readonly IGetDadosCadastraisUseCase _getDadosCadastraisUseCase;
        protected readonly IGetInstituicoesFinanceirasUseCase _getInstituicoesFinanceirasUseCase;
        protected readonly IHasRegistroAparelhoUseCase _hasRegistroAparelhoUse;

        protected readonly IDadosSeguranca _dadosSeguranca;
        protected readonly IServicoAutenticacao _servicoAutenticacao;

        public LoginBaseViewModel(IPageDialogService pageDialogService, INavigationService navigationService, IDadosSettings dadosSettings,
                                  ITelemetria telemetria, IDadosSessao dadosSessao, IEventAggregator eventAggregator, IHasRegistroAparelhoUseCase hasRegistroAparelhoUseCase,
                                  IDadosSeguranca dadosSeguranca, IServicoAutenticacao servicoAutenticacao, IGetDadosCadastraisUseCase getDadosCadastraisUseCase, IGetInstituicoesFinanceirasUseCase getInstituicoesFinanceirasUseCase)
        : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _eventAggregator = eventAggregator;
            _hasRegistroAparelhoUse = hasRegistroAparelhoUseCase;
            _getDadosCadastraisUseCase = getDadosCadastraisUseCase;
            _getInstituicoesFinanceirasUseCase = getInstituicoesFinanceirasUseCase;

            _dadosSeguranca = dadosSeguranca;
            _servicoAutenticacao = servicoAutenticacao;
        }

        protected async Task ProcessarLoginAsync(OauthTokenResponse oauthTokenResponse, string cpfUsuarioLogado, string TelaDestinoAposLoginParam)
        {
            TelaDestinoAposLogin = TelaDestinoAposLoginParam;

            if (oauthTokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_SUCESSO))
            {
                await ProcessarLoginSucessoAsync(oauthTokenResponse, cpfUsuarioLogado);
            }
            else
            {
                await ProcessarLoginErroAsync(oauthTokenResponse);
            }
        }

        private async Task ProcessarLoginSucessoAsync(OauthTokenResponse oauthTokenResponse, string cpfUsuarioLogado)
        {
            Analytics.TrackEvent(">> ProcessarLoginSucessoAsync - Login sucesso: " + cpfUsuarioLogado);
            // The password saved here is the _senhaUsuario field, so a subclass that logs in with
            // a password from elsewhere must copy it into that field before calling
            // ProcessarLoginAsync.
            await SalvarDadosUsuarioLogadoNoSettingsAsync(cpfUsuarioLogado);

            var sessaoInicializadaComSucesso = await InicializarSessaoAsync(cpfUsuarioLogado, oauthTokenResponse.NomeUsuario);
            if (!sessaoInicializadaComSucesso) { return; }

            // In mock mode the menu is not told about the new session.
            if (!DadosSettings.IsMockLigado()) { _eventAggregator.GetEvent<NotificaMenuEvent>().Publish(); }

            // With a destination, the login pages are left the way they came, so the screen that
            // asked for the login gets "paramBackOrigemLogin".
            if (!string.IsNullOrEmpty(TelaDestinoAposLogin))
            {
                await VoltarAposLoginAsync();
                return;
            }

            // The address is absolute, so Prism replaces the whole navigation stack with the menu,
            // the navigation page and the logged-in home.
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/InicioLogadoPage");
        }

        /// <summary>
        /// Goes back one page with "paramBackOrigemLogin"; each login page on the way passes it on.
        /// When nothing is behind (the login was opened as the root), the destination opens as
        /// the root instead, or the logged-in home for "tela_anterior".
        /// </summary>
        protected async Task VoltarAposLoginAsync()
        {
            var resultado = await _navigationService.GoBackAsync(new NavigationParameters { { "paramBackOrigemLogin", true } });
            if (!resultado.Success)
            {
                // For example, a destination of "tela_anterior" or an empty destination with no
                // page behind opens InicioLogadoPage; any other value is appended as the page
                // name.
                var destino = string.IsNullOrEmpty(TelaDestinoAposLogin) || TelaDestinoAposLogin == "tela_anterior" ? "InicioLogadoPage" : TelaDestinoAposLogin;
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/" + destino);
            }
        }

        private async Task ProcessarLoginErroAsync(OauthTokenResponse oauthTokenResponse)
        {
            // The session is closed first for every failure status, including the ones that only
            // show an alert.
            _dadosSessao.FinalizarSessao();

            switch (oauthTokenResponse.StatusLogin)
            {
                case OauthTokenResponse.STATUS_LOGIN_ATUALIZAR_APP:
                    await SolicitarAtualizacaoAppAsync();
                    break;
                case OauthTokenResponse.STATUS_LOGIN_INFORMACOES_INVALIDAS:
                    // The registration check receives the CPF as typed, possibly with punctuation;
                    // only the value sent to the activation page is reduced to digits.
                    var hasRegistroAparelho = await _hasRegistroAparelhoUse.VerificaRegistroAparelho(_cpfUsuario);
                    if (!hasRegistroAparelho)
                    {
                        // For example, "111.222.333-44" becomes "11122233344"; this overwrites the
                        // field directly, so a bound CPF entry is not refreshed.
                        _cpfUsuario = UtilFormatacao.RetirarCaracteresNaoNumericos(_cpfUsuario);
                        var paramAtivacaoAparelho = new NavigationParameters()
                        {
                            { "paramCpfLogin", _cpfUsuario},
                            { "paramSenhaLogin", _senhaUsuario }
                        };
                        await _navigationService.NavigateAsync("AtivacaoAparelhoPage", paramAtivacaoAparelho);
                        break;
                    }

                    // Reached only when the device is already registered, so the refusal means the
                    // credentials themselves are wrong.
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Usuário e/ou senha inválidos. Atenção: após cinco tentativas incorretas, a senha será bloqueada.", "OK");
                    break;
                case OauthTokenResponse.STATUS_LOGIN_ERRO_GERAL_VERIFICAR_TELEMETRIA:
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Não foi possível efetuar login no momento, tente novamente mais tarde.", "OK");
                    break;
                case OauthTokenResponse.STATUS_LOGIN_SISTEMA_INDISPONIVEL:
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "\r\nNo momento o sistema está passando por instabilidade. Tente novamente em alguns minutos.\r\n\r\nCaso o problema persista, verifique se há atualizações em sua loja de aplicativos.", "OK");
                    break;
                // The password entry is cleared through the property so the view updates, and the
                // change-password page is pushed on top of the current stack.
                case OauthTokenResponse.STATUS_LOGIN_SENHA_EXPIRADA:
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Agora defina uma nova senha para prosseguir com o acesso.", "OK");
                    DadosSettings.SalvarCpfUltimoUsuario(_cpfUsuario);
                    SenhaUsuario = string.Empty;
                    await _navigationService.NavigateAsync("AlteracaoSenhaExpiradaPage");
                    break;
                default:
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
                    break;
            }
        }

        private async Task SalvarDadosUsuarioLogadoNoSettingsAsync(string cpfUsuarioLogado)
        {
            DadosSettings.SalvarCpfUltimoUsuario(cpfUsuarioLogado);
            // The password is stored per CPF through IDadosSeguranca; the biometric login later
            // reads it back with the same CPF from settings.
            await _dadosSeguranca.SalvarSenhaUsuarioAsync(cpfUsuarioLogado, _senhaUsuario);
        }

        /// <summary>
        /// The session is opened twice: first with the name from the token, then again after the
        /// user object is filled. The registration name replaces the token name only when the
        /// return code equals PROCESSAMENTO_OK. Institutions are sorted by Nome before they are
        /// stored. The method returns true on every path that completes.
        /// </summary>
        private async Task<bool> InicializarSessaoAsync(string cpfUsuario, string nomeUsuario)
        {
            var usuario = new Usuario()
            {
                CPF = cpfUsuario,
                Nome = nomeUsuario
            };

            _dadosSessao.InicializarSessao(usuario);

            var dadosCadastrais = await _getDadosCadastraisUseCase.GetDadosCadastrais(cpfUsuario);
            if (BizSts.PROCESSAMENTO_OK.Equals(dadosCadastrais.BizSts.CodigoRetorno))
            {
                usuario.Nome = dadosCadastrais.DadosCadastrais.Nome;
            }

            var listaInstituicoes = (await _getInstituicoesFinanceirasUseCase.GetInstituicoesFinanceirasUsuario(cpfUsuario)).ListaInstituicaoFinanceira.OrderBy(eci => eci.Nome).ToList();
            usuario.ListaInstituicaoFinanceira = listaInstituicoes;

            _dadosSessao.InicializarSessao(usuario);

            return true;
        }
    }
}
