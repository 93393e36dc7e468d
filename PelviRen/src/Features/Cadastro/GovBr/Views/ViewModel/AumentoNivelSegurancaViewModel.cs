using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// The gov.br account is below the silver level: the gov.br site opens so the user can raise
    /// it.
    /// </summary>
    public class AumentoNivelSegurancaViewModel : TDBaseViewModel
    {
        public TDCommand AcesseGovBrCommand => new TDCommand(async () => await Browser.OpenAsync("https://contas.acesso.gov.br/"));

        public AumentoNivelSegurancaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
