using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Eventos;
using PelviRen.Servicos;

namespace PelviRen.Features.Inicio.Views.ViewModel
{
    /// <summary>
    /// Landing page when nobody is logged in, and the login screen every "login required" or
    /// expired-session redirect opens (ObtemTelaLogin). It keeps the screen to reach after the
    /// login and hands it on to the login pages.
    /// </summary>
    public class InicioNaoLogadoComTransicaoViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _imageName = "imgInicioNaoLogado.svg";
        public string ImageName
        {
            get { return _imageName; }
            set { SetProperty(ref _imageName, value); }
        }

        private string TelaDestinoAposLogin { get; set; }

        private readonly IDadosSessao _dadosSessao;
        private readonly IEventAggregator _eventAggregator;

        public TDCommand EntrarCommand => new TDCommand(async () => await ExecuteEntrarAsync());

        public TDCommand LoginComGovBrCommand => new TDCommand(async () => await _navigationService.NavigateAsync("GovBrPage"));

        public TDCommand TutorialCommand => new TDCommand(async () => await _navigationService.NavigateAsync("BemVindoModalPage"));

        public TDCommand SobreCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SobrePage"));

        public InicioNaoLogadoComTransicaoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
                                                    IDadosSessao dadosSessao, IEventAggregator eventAggregator) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _eventAggregator = eventAggregator;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                // Logged in: back to the screen that asked for the login. When this page is the
                // root, the destination (or the logged-in home) becomes the root.
                if (parameters.ContainsKey("paramBackOrigemLogin"))
                {
                    var resultado = await _navigationService.GoBackAsync(new NavigationParameters { { "paramBackOrigemLogin", true } });
                    if (!resultado.Success)
                    {
                        var destino = string.IsNullOrEmpty(TelaDestinoAposLogin) || TelaDestinoAposLogin == "tela_anterior" ? "InicioLogadoPage" : TelaDestinoAposLogin;
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/" + destino);
                    }
                }
                return;
            }

            if (parameters.ContainsKey("paramSessaoExpirada") && parameters["paramSessaoExpirada"].Equals(true))
            {
                _dadosSessao.FinalizarSessao();
                _eventAggregator.GetEvent<NotificaMenuEvent>().Publish();
            }

            TelaDestinoAposLogin = parameters["paramTelaDestinoAposLogin"] as string;
        }

        /// <summary>
        /// With biometrics on and a last user stored, the biometric login opens; otherwise the CPF
        /// login.
        /// </summary>
        private async Task ExecuteEntrarAsync()
        {
            var parametros = new NavigationParameters { { "paramTelaDestinoAposLogin", TelaDestinoAposLogin } };
            var tela = _dadosSettings.IsBiometriaLigada() && !string.IsNullOrEmpty(_dadosSettings.ObtemCpfUltimoUsuario()) ? "LoginComBiometriaPage" : "LoginPage";
            await _navigationService.NavigateAsync(tela, parametros);
        }
    }
}
