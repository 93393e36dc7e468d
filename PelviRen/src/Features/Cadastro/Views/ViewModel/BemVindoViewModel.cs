using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Views.ViewModel
{
    /// <summary>
    /// Welcome page of the landing's Tutorial button: learn about the bonds, or the registration
    /// tutorial, seen step by step or skipped to its end (as the steps' Pular does).
    /// </summary>
    public class BemVindoViewModel : TDBaseViewModel
    {
        public TDCommand ConhecaTesouroCommand => new TDCommand(async () => await _navigationService.NavigateAsync("ConhecaTesouroPage"));

        public TDCommand VerTutorialCommand => new TDCommand(async () => await _navigationService.NavigateAsync("LoginNoGovBrPage"));

        public TDCommand PularTutorialCommand => new TDCommand(async () => await _navigationService.NavigateAsync("TutorialConcluidoPage"));

        public BemVindoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
