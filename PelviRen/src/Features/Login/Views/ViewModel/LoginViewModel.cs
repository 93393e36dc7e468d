/*
 * Runs the CPF step of the login. The text field is validated as it changes, which drives both the
 * enabled flag and the button style, and the enter command passes the digits-only CPF and the
 * pending destination to the password page. On arrival the page can end an expired session and
 * pre-fills the field with the last user's CPF; on a back navigation it only reacts to a request
 * to return to where the login started.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Eventos;
using PelviRen.Features.Login.Domain;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Login.Views.ViewModel
{
    /// <summary>
    /// First login step: the CPF. It goes on to the password page with the CPF and the screen to
    /// reach after the login.
    /// </summary>
    public class LoginViewModel : LoginBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Formatted text as typed or prefilled; CpfUsuario gets the digits-only form only when
        /// Entrar runs.
        /// </summary>
        private string _cpfUsuarioText;
        public string CpfUsuarioText
        {
            get { return _cpfUsuarioText; }
            set
            {
                SetProperty(ref _cpfUsuarioText, value);
                // A complete and valid CPF ("123.456.789-09") enables the button.
                IsBotaoHabilitado = value != null && value.Length == 14 && CPFValidation.IsValid(value);
                // Keeps the button style in step with the flag that ExecuteEntrarAsync checks.
                TipoBotaoAcao = IsBotaoHabilitado ? EnumTipoBotao.PRIMARIO : EnumTipoBotao.DESABILITADO;
            }
        }

        private bool _isBotaoHabilitado;
        public bool IsBotaoHabilitado
        {
            get { return _isBotaoHabilitado; }
            set { SetProperty(ref _isBotaoHabilitado, value); }
        }

        /// <summary>
        /// Starts disabled to match the empty field before anything is typed or prefilled.
        /// </summary>
        private EnumTipoBotao _tipoBotaoAcao = EnumTipoBotao.DESABILITADO;
        public EnumTipoBotao TipoBotaoAcao
        {
            get { return _tipoBotaoAcao; }
            set { SetProperty(ref _tipoBotaoAcao, value); }
        }

        public TDCommand EntrarCommand => new TDCommand(async () => await ExecuteEntrarAsync());

        public TDCommand AindaNaoSouCadastradoCommand => new TDCommand(async () => await _navigationService.NavigateAsync("AindaNaoSouCadastradoPage"));

        public LoginViewModel(IPageDialogService pageDialogService, INavigationService navigationService, IDadosSettings dadosSettings,
                              ITelemetria telemetria, IDadosSessao dadosSessao, IEventAggregator eventAggregator, IHasRegistroAparelhoUseCase hasRegistroAparelhoUseCase,
                              IDadosSeguranca dadosSeguranca, IServicoAutenticacao servicoAutenticacao, IGetDadosCadastraisUseCase getDadosCadastraisUseCase, IGetInstituicoesFinanceirasUseCase getInstituicoesFinanceirasUseCase)
        : base(pageDialogService, navigationService, dadosSettings, telemetria, dadosSessao, eventAggregator, hasRegistroAparelhoUseCase, dadosSeguranca, servicoAutenticacao, getDadosCadastraisUseCase, getInstituicoesFinanceirasUseCase)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Back navigations skip the prefill below, so the CPF the user typed is kept.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                if (parameters.ContainsKey("paramBackOrigemLogin")) { await VoltarAposLoginAsync(); }
                return;
            }

            // Equals(true) on the stored value means a false flag, or any non-bool value, leaves
            // the session alone.
            if (parameters.ContainsKey("paramSessaoExpirada") && parameters["paramSessaoExpirada"].Equals(true))
            {
                _dadosSessao.FinalizarSessao();
                // Subscribers of NotificaMenuEvent are told only after the session has been
                // finished.
                _eventAggregator.GetEvent<NotificaMenuEvent>().Publish();
            }

            TelaDestinoAposLogin = parameters["paramTelaDestinoAposLogin"] as string;

            // The last user's CPF is offered again.
            CpfUsuarioText = UtilFormatacao.FormataCPF(_dadosSettings.ObtemCpfUltimoUsuario());
        }

        private async Task ExecuteEntrarAsync()
        {
            // Returns early while the CPF is incomplete or invalid, whatever invoked the command.
            if (!IsBotaoHabilitado) { return; }

            // Example: "123.456.789-09" becomes "12345678909".
            CpfUsuario = UtilFormatacao.RetirarCaracteresNaoNumericos(CpfUsuarioText);
            var parametros = new NavigationParameters
            {
                { "paramCpfLogin", CpfUsuario },
                { "paramTelaDestinoAposLogin", TelaDestinoAposLogin }
            };
            await _navigationService.NavigateAsync("LoginSenhaPage", parametros);
        }
    }
}
