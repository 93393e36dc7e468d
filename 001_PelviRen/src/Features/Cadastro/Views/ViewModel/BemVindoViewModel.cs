using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.Views.ViewModel
{
    /// <summary>
    /// Welcome modal; Continuar closes it.
    /// </summary>
    public class BemVindoViewModel : TDBaseViewModel
    {
        public TDCommand ContinuarCommand => new TDCommand(async () => await _navigationService.GoBackAsync());

        public BemVindoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
