using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Domain;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// Renda Mais Resumo Agendamento Mensal ViewModel
    /// </summary>
    public class RendaMaisResumoAgendamentoMensalViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Injected but never stored.
        /// </summary>
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Inicializa uma nova instância da classe de Renda Mais Resumo Agendamento Mensal ViewModel
        /// </summary>
        public RendaMaisResumoAgendamentoMensalViewModel(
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
        public void OnNavigatedTo(INavigationParameters parameters) { }
    }
}
