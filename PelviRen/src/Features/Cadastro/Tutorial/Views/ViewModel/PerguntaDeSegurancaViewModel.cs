/*
 * Second tutorial step. It only names its successor, so Avancar opens SuasInformacoesPage, while
 * Voltar and Pular work as the base class defines them.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Tutorial.Views.ViewModel
{
    public class PerguntaDeSegurancaViewModel : TutorialCadastroBaseViewModel
    {
        public PerguntaDeSegurancaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings, "SuasInformacoesPage")
        {
        }
    }
}
