/*
 * Backs the consent-term popup that GovBrViewModel's LiConcordoTermoCommand opens; it keeps no
 * state of its own.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// Shows the data-processing consent term; Ok closes the popup.
    /// </summary>
    public class LiConcordoTermoViewModel : TDBaseViewModel
    {
        /// <summary>
        /// Closing the popup records nothing: the consent is read from the checkbox on the gov.br
        /// page, not from here.
        /// </summary>
        public TDCommand OkCommand => new TDCommand(async () => await _navigationService.GoBackAsync());

        public LiConcordoTermoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
