using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    /// <summary>
    /// Simulator start: the advisor (which starts with the goal) or the simulator (which starts
    /// with the bonds).
    /// </summary>
    public class SimuladorViewModel : TDBaseViewModel
    {
        public TDCommand OrientadorCommand => new TDCommand(async () => await _navigationService.NavigateAsync("OrientadorSelecaoSonhoPage"));

        // The advisor's one-screen variant: the same questions as pickers on one page.
        public TDCommand OrientadorUmaTelaCommand => new TDCommand(async () => await _navigationService.NavigateAsync("OrientadorPasso1PerguntasPage"));

        public TDCommand SimuladorCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SimuladorPasso1TitulosPage"));

        public SimuladorViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
