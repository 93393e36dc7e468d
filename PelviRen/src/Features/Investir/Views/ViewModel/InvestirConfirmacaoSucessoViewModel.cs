using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// Success screen of a schedule (investment or redemption): shows the protocol received and
    /// closes back to the start of the flow it came from.
    /// </summary>
    public class InvestirConfirmacaoSucessoViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _numeroProtocolo;
        public string NumeroProtocolo
        {
            get => _numeroProtocolo;
            set => SetProperty(ref _numeroProtocolo, value);
        }

        public EnumFluxoConfirmacao FluxoConfirmacao { get; private set; }

        public TDCommand FecharCommand => new TDCommand(async () => await ExecuteFecharAsync());

        public InvestirConfirmacaoSucessoViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("fluxoConfirmacao"))
            {
                FluxoConfirmacao = (EnumFluxoConfirmacao)parameters["fluxoConfirmacao"];
            }

            if (parameters.ContainsKey("numeroProtocolo"))
            {
                NumeroProtocolo = parameters["numeroProtocolo"]?.ToString();
            }
        }

        /// <summary>
        /// The stack is rebuilt under the menu, so Back cannot return to the confirmed summary.
        /// </summary>
        private async Task ExecuteFecharAsync()
        {
            string pagina = FluxoConfirmacao == EnumFluxoConfirmacao.Resgate ? "ResgatarPage" : "InvestirPage";
            await _navigationService.NavigateAsync($"DrataDex:///Menu/TDNavigationPage/{pagina}");
        }
    }
}
