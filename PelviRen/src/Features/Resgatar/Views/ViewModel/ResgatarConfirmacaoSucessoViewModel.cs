using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Views.ViewModel;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Views.ViewModel
{
    /// <summary>
    /// Same screen as the investment schedule's success page; the redemption flow arrives with
    /// fluxoConfirmacao = Resgate, so Fechar returns to ResgatarPage.
    /// </summary>
    public class ResgatarConfirmacaoSucessoViewModel : InvestirConfirmacaoSucessoViewModel
    {
        public ResgatarConfirmacaoSucessoViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, dadosSettings, telemetria)
        {
        }
    }
}
