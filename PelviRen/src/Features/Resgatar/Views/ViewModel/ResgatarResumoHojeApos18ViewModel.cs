using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Views.ViewModel
{
    /// <summary>
    /// A same-day redemption asked for after the market closed becomes a schedule for the date
    /// the cart sends (the closing time), so it is the scheduled summary itself.
    /// </summary>
    public class ResgatarResumoHojeApos18ViewModel : ResgatarResumoAgendamentoViewModel
    {
        public ResgatarResumoHojeApos18ViewModel(
            IPostAgendarOperacaoUseCase postAgendarOperacaoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(postAgendarOperacaoUseCase, navigationService, pageDialogService, dadosSettings, telemetria)
        {
        }
    }
}
