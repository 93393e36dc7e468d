/*
 * Screen view model built on TDBaseViewModel that Prism notifies when navigation enters or leaves
 * its page through INavigatedAware.
 */
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Domain;
using PelviRen.Servicos;
using Prism.Navigation;
using Prism.Services;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    public class RendaMaisResumoHojeViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IConfirmarInvestimentoUseCase _confirmarInvestimentoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// The container supplies every parameter; four are handed to the base class in the order
        /// navigation, dialog, telemetry, settings.
        /// </summary>
        public RendaMaisResumoHojeViewModel(
            IConfirmarInvestimentoUseCase confirmarInvestimentoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSessao dadosSessao,
            IDadosSettings dadosSettings,
            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        /// <summary>
        /// Prism calls this when navigation leaves this page.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism calls this once this page becomes the navigation target, passing the caller's
        /// navigation parameters.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
