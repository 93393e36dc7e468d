/*
 * Runs the dream-selection step of the advisor flow. Its only behaviour is the advance command,
 * which opens the time-selection page without any parameters. Both navigation callbacks are empty.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class OrientadorSelecaoSonhoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// A new command is built on every read of the property.
        /// </summary>
        public TDCommand AvancarCommand { get { return new TDCommand(async () => await ExecuteAvancarAsync()); } }

        public OrientadorSelecaoSonhoViewModel(INavigationService navigationService, IDadosSettings dadosSettings,
                                 IPageDialogService pageDialogService, ITelemetria telemetria) 
                                 : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        private async Task ExecuteAvancarAsync()
        {
            // Moves to the next step; nothing from this page is passed along.
            await _navigationService.NavigateAsync("OrientadorSelecaoTempoPage");
        }
    }
}
