using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Tutorial.Views.ViewModel
{
    /// <summary>
    /// A step of the registration tutorial: back to the previous step, on to the next one, or skip
    /// to the end. The order is LoginNoGovBr, PerguntaDeSeguranca, SuasInformacoes,
    /// EscolhaCorretora, TutorialConcluido (the Progresso of each page).
    /// </summary>
    public class TutorialCadastroBaseViewModel : TDBaseViewModel
    {
        private readonly string _proximaTela;

        public TDCommand VoltarCommand => new TDCommand(async () => await _navigationService.GoBackAsync());

        public TDCommand AvancarCommand => new TDCommand(async () => await _navigationService.NavigateAsync(_proximaTela));

        public TDCommand PularCommand => new TDCommand(async () => await _navigationService.NavigateAsync("TutorialConcluidoPage"));

        public TutorialCadastroBaseViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings, string proximaTela)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _proximaTela = proximaTela;
        }
    }
}
