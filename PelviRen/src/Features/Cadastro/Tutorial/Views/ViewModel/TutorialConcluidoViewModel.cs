/*
 * Last page of the registration tutorial, reached by Avancar from the broker step or by Pular from
 * a step or the welcome page; it does not derive from the tutorial base, so it has no Avancar or
 * Pular.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Tutorial.Views.ViewModel
{
    /// <summary>
    /// Last tutorial step: the registration starts with the gov.br sign-in.
    /// </summary>
    public class TutorialConcluidoViewModel : TDBaseViewModel
    {
        public TDCommand VoltarCommand => new TDCommand(async () => await _navigationService.GoBackAsync());

        /// <summary>
        /// The registration itself starts on the gov.br sign-in page.
        /// </summary>
        public TDCommand IniciarCadastroCommand => new TDCommand(async () => await _navigationService.NavigateAsync("GovBrPage"));

        public TutorialConcluidoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
