/*
 * View model offering two commands. One navigates through the Prism navigation service to the page
 * registered as "SimuladorPage". The other opens a fixed external web address with
 * Xamarin.Essentials Browser instead of moving to an app page. The constructor only forwards its
 * services to TDBaseViewModel, which supplies the _navigationService used here.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Features.Tutorial.Views.ViewModel
{
    public class ComoInvestirViewModel : TDBaseViewModel
    {
        #region PROPRIEDADES

        /// <summary>
        /// The expression-bodied getter builds a new TDCommand on every read. Its lambda awaits
        /// ExecuteSimulador, so the navigation task is not dropped.
        /// </summary>
        public TDCommand SimuladorCommand => new TDCommand(async () => await ExecuteSimulador());

        public TDCommand BancosECorretorasCommand => new TDCommand(async () => await ExecuteBancosECorretoras());

        #endregion

        #region CONSTRUTORES

        public ComoInvestirViewModel(
            IPageDialogService pageDialogService,
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        #endregion

        #region METODOS PRIVADOS

        private async Task ExecuteSimulador()
        {
            // The string must match a page name registered with Prism navigation, or NavigateAsync
            // cannot resolve it.
            await _navigationService.NavigateAsync("SimuladorPage");
        }

        private async Task ExecuteBancosECorretoras()
        {
            // Hands a constant address to the platform browser; no Prism navigation takes place.
            await Browser.OpenAsync("https://www.portal-titulos.example/conheca/bancos-e-corretoras.htm");
        }

        #endregion
    }
}
