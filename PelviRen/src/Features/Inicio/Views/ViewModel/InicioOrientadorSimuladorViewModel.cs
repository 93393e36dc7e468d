using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Inicio.Views.ViewModel
{
    /// <summary>
    /// Chooser between the advisor (which starts with the goal) and the simulator (which starts
    /// with the bonds).
    /// </summary>
    public class InicioOrientadorSimuladorViewModel : TDBaseViewModel
    {
        public TDCommand OrientadorCommand => new TDCommand(async () => await _navigationService.NavigateAsync("OrientadorSelecaoSonhoPage"));

        public TDCommand SimuladorCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SimuladorPasso1TitulosPage"));

        public InicioOrientadorSimuladorViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
