/*
 * View model whose two commands each navigate by registered page name, to "PorqueInvestirPage" and
 * "ComoInvestirPage". Both use the _navigationService inherited from TDBaseViewModel. The
 * constructor only passes its services to that base in the order the base expects.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Tutorial.Views.ViewModel
{
    public class ConhecaTesouroViewModel : TDBaseViewModel
    {
        #region PROPRIEDADES

        /// <summary>
        /// A fresh TDCommand is built on each property read. The wrapped lambda awaits the
        /// navigation method.
        /// </summary>
        public TDCommand PorQueInvestirCommand => new TDCommand(async () => await ExecutePorQueInvestirAsync());

        public TDCommand ComoInvestirCommand => new TDCommand(async () => await ExecuteComoInvestirAsync());

        #endregion

        #region CONSTRUTORES

        public ConhecaTesouroViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            ITelemetria telemetria)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        #endregion

        #region METODOS PRIVADOS

        private async Task ExecutePorQueInvestirAsync()
        {
            // Navigation is by name, so renaming or unregistering the page breaks this call.
            await _navigationService.NavigateAsync("PorqueInvestirPage");
        }

        private async Task ExecuteComoInvestirAsync()
        {
            await _navigationService.NavigateAsync("ComoInvestirPage");
        }

        #endregion
    }
}
