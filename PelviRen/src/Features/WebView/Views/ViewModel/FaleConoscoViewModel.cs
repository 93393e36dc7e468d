/*
 * Opens one fixed external web address in the device browser through a bindable command;
 * navigation, dialog, telemetry and settings services only pass through to the base view model.
 */
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.WebView.Views.ViewModel
{
    public class FaleConoscoViewModel : TDBaseViewModel
    {
        public TDCommand AcesseAquiCommand
        {
            get
            {
                // A new command object is built on every read of this property, so each binding
                // read gets a separate instance wrapping the same action.
                return new TDCommand(async () => await ExecuteAcesseAquiAsync());
            }
        }

        public FaleConoscoViewModel(INavigationService navigationService, IDadosSettings dadosSettings, IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        private async Task ExecuteAcesseAquiAsync()
        {
            await Browser.OpenAsync("https://www.dratadex.com.br/central-de-atendimento/");
        }
    }
}
