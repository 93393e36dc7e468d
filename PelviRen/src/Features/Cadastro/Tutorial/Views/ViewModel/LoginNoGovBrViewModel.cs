/*
 * First step of the registration tutorial, opened by the welcome page's VerTutorialCommand; the
 * base class navigates, and Avancar goes to PerguntaDeSegurancaPage.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Tutorial.Views.ViewModel
{
    public class LoginNoGovBrViewModel : TutorialCadastroBaseViewModel
    {
        public LoginNoGovBrViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings, "PerguntaDeSegurancaPage")
        {
        }
    }
}
