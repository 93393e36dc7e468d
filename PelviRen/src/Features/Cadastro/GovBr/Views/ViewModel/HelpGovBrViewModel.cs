/*
 * Backs the gov.br help popup, which GovBrViewModel's HelpCommand opens; it keeps no data of its
 * own.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// Explains why the gov.br sign-in is needed; Ok closes the popup.
    /// </summary>
    public class HelpGovBrViewModel : TDBaseViewModel
    {
        /// <summary>
        /// Going back only closes the popup, and the user lands on the gov.br sign-in page again.
        /// </summary>
        public TDCommand OkCommand => new TDCommand(async () => await _navigationService.GoBackAsync());

        public HelpGovBrViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
