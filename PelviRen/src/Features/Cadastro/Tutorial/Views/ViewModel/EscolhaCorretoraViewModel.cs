/*
 * Fourth tutorial step. Its only setting is the name given to the base class, so Avancar opens
 * TutorialConcluidoPage, the same page Pular opens.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Tutorial.Views.ViewModel
{
    public class EscolhaCorretoraViewModel : TutorialCadastroBaseViewModel
    {
        public EscolhaCorretoraViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings, "TutorialConcluidoPage")
        {
        }
    }
}
