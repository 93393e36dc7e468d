using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Domain;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// Renda Mais Resumo Hoje após 18h ViewModel
    /// </summary>
    public class RendaMaisResumoHojeApos18ViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;
        /// <summary>
        /// Neither dependency is assigned, so both stay null.
        /// </summary>
        private readonly IDadosSessao _dadosSessao;
        /// <summary>
        /// Inicializa uma nova instância da classe de Renda Mais Resumo Hoje após 18h ViewModel.
        /// </summary>
        public RendaMaisResumoHojeApos18ViewModel(
            IAgendarOperacaoUseCase agendarOperacaoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSessao dadosSessao,
            IDadosSettings dadosSettings,
            ITelemetria telemetria)
            : base(navigationService,
                   pageDialogService,
                   telemetria,
                   dadosSettings)
        {
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters) { }

        /// <inheritdoc />
        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
