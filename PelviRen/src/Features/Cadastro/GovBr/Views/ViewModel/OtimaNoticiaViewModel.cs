using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// The gov.br account is good enough and the user already has a broker: on to the login.
    /// </summary>
    public class OtimaNoticiaViewModel : TDBaseViewModel
    {
        public TDCommand AcesseLoginCommand => new TDCommand(async () => await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/LoginPage"));

        public OtimaNoticiaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
