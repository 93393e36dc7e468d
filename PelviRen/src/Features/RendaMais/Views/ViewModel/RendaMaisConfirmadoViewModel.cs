/*
 * Shows the outcome of a Renda+ order from the parameters the previous page sends. Each of the two
 * protocol keys, when present, switches on its own block and fills its protocol number, so a
 * purchase now, a schedule, or both can be shown. Nothing is loaded from the server, and the close
 * command resets navigation to the Renda+ page.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// Renda+ order confirmation: one block per protocol received, the purchase made now and/or
    /// the monthly schedule.
    /// </summary>
    public class RendaMaisConfirmadoViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _numeroProtocolo;
        public string NumeroProtocolo
        {
            get => _numeroProtocolo;
            set => SetProperty(ref _numeroProtocolo, value);
        }

        private string _numeroProtocoloAgendamento;
        public string NumeroProtocoloAgendamento
        {
            get => _numeroProtocoloAgendamento;
            set => SetProperty(ref _numeroProtocoloAgendamento, value);
        }

        private bool _isAgora;
        public bool IsAgora
        {
            get => _isAgora;
            set => SetProperty(ref _isAgora, value);
        }

        private bool _isAgendamento;
        public bool IsAgendamento
        {
            get => _isAgendamento;
            set => SetProperty(ref _isAgendamento, value);
        }

        /// <summary>
        /// Each read of this property builds a new TDCommand, which only runs ExecuteFecharAsync.
        /// </summary>
        public TDCommand FecharCommand => new TDCommand(async () => await ExecuteFecharAsync());

        public RendaMaisConfirmadoViewModel(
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
            // The summary sends the purchase protocol and the schedule protocol under separate
            // keys; each block is shown only when its key came.
            IsAgora = parameters.ContainsKey("paramDetalhesOperacaoNumeroProtocolo");
            // Both flags depend on key presence alone, so a key sent with a null value still shows
            // its block, with an empty protocol.
            IsAgendamento = parameters.ContainsKey("paramDetalhesOperacaoAgendNumeroProtocolo");

            if (IsAgora)
            {
                // The ?.ToString() call turns a null value into a null protocol instead of
                // throwing, and any non-string value is shown through its ToString.
                NumeroProtocolo = parameters["paramDetalhesOperacaoNumeroProtocolo"]?.ToString();
            }

            if (IsAgendamento)
            {
                NumeroProtocoloAgendamento = parameters["paramDetalhesOperacaoAgendNumeroProtocolo"]?.ToString();
            }
        }

        private async Task ExecuteFecharAsync()
        {
            // The scheme-prefixed absolute URI makes Prism rebuild the stack as Menu,
            // TDNavigationPage and RendaMaisPage, so going back cannot return to this
            // confirmation.
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisPage");
        }
    }
}
