/*
 * View model for an informational page: it keeps the session service and hands the other services
 * to TDBaseViewModel.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Servicos;
using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    class RendaMaisSobreViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IDadosSessao _dadosSessao;

        public RendaMaisSobreViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IPageDialogService pageDialogService,
            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Both navigation handlers are empty, so arriving at or leaving the page changes no state
        /// in this class.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {

        }
    }
}
