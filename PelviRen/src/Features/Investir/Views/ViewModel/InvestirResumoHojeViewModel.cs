/*
 * Shows the final summary of an immediate investment and confirms it. OnNavigatedTo takes the
 * server's value-and-tax calculation for display: the market opening date, the adjusted total and
 * the per-title operations. Each operation's Titulo is swapped for the matching cart title.
 * ExecuteConfirmarAsync sends those operations through IConfirmarInvestimentoUseCase. If the
 * response says the market is now closed, it pushes the after-hours summary page with the original
 * cart titles so they can be scheduled instead. On success it resets navigation to the operation
 * detail page with the protocol number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    public class InvestirResumoHojeViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Operations from the calculation response, with their Titulo replaced by cart objects.
        /// This is what gets displayed and sent for confirmation.
        /// </summary>
        public ObservableCollection<TituloOperacao> ListaTitulosResumo { get; }
        /// <summary>
        /// The cart titles as received. They are used for matching by name and handed on unchanged
        /// if the flow switches to scheduling after hours.
        /// </summary>
        public List<Titulo> ListaTitulosResumoAux { get; set; }

        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        public string InstituicaoFinanceiraNome
        {
            get => _instituicaoFinanceiraNome;
            set => SetProperty(ref _instituicaoFinanceiraNome, value);
        }

        private string _data;
        public string Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        private string _valorTotal;
        public string ValorTotal
        {
            get => _valorTotal;
            set => SetProperty(ref _valorTotal, value);
        }

        /// <summary>
        /// Confirms an investment directly instead of scheduling it, unlike the other summary
        /// pages.
        /// </summary>
        private readonly IConfirmarInvestimentoUseCase _confirmarInvestimentoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Builds a new TDCommand on each read.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteConfirmarAsync());

        public InvestirResumoHojeViewModel(
            IConfirmarInvestimentoUseCase confirmarInvestimentoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSessao dadosSessao,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _confirmarInvestimentoUseCase = confirmarInvestimentoUseCase;
            _dadosSessao = dadosSessao;

            ListaTitulosResumo = new ObservableCollection<TituloOperacao>();
            ListaTitulosResumoAux = new List<Titulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A New navigation rebuilds the summary. Returning to the page keeps the current one.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                ListaTitulosResumo.Clear();
                ListaTitulosResumoAux.Clear();
                ListaTitulosResumoAux = (List<Titulo>)parameters["paramListaTitulosCarrinho"];

                // The calculation the previous page obtained. Both displayed values and the
                // operation list come from it, not from the cart.
                OperationValueAndTaxCalculationResponse operationValueAndTaxCalculation = (OperationValueAndTaxCalculationResponse)parameters["operationValueAndTaxCalculationResponse"];

                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                // Shows the market opening date and time from the calculation, not a user-chosen
                // date.
                Data = UtilData.FormataDataDDMMYYYYSeparadorBarra(operationValueAndTaxCalculation.Mercado.DataHoraAbertura);
                // Already formatted by the server response, so no local summing happens here.
                ValorTotal = operationValueAndTaxCalculation.TotalizadorOperacao.TotalOperacaoAjustadoFormatado;

                foreach (TituloOperacao titulo in operationValueAndTaxCalculation.ListaTitulosOperacao)
                {
                    // Every returned title needs a cart title with the same Nome, because First
                    // throws when none matches. When names repeat, the first match wins.
                    Titulo t = ListaTitulosResumoAux.Where(x => x.Nome == titulo.Titulo.Nome).First();
                    titulo.Titulo = t;
                    ListaTitulosResumo.Add(titulo);
                }
            }
        }

        async Task ExecuteConfirmarAsync()
        {
            await doAsync(async () =>
            {
                // A new List copy is passed, so the use case receives a snapshot separate from the
                // bound collection.
                InvestmentResponse response = await _confirmarInvestimentoUseCase.ConfirmarInvestimento(
                    InstituicaoFinanceira.Codigo, 
                    new List<TituloOperacao>(ListaTitulosResumo)
                );

                // erro
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, Enums.EnumFluxoConfirmacao.Investimento))
                    return;

                // aviso que agora ta fora do expediente
                if (response.SucessoChamadaHTTP && response.BizSts.CodigoRetorno != BizSts.ERRO_PROCESSAMENTO_BACKEND && response.Mercado != null && response.Mercado.Situacao == (int)SituacaoMercado.MercadoEncerrado)
                {
                    // Taken only when the HTTP call succeeded, the business status is not a
                    // backend processing error, and Mercado is present and closed. The null check
                    // on Mercado must come before Situacao is read.
                    INavigationParameters parameterApos18 = new NavigationParameters();
                    // The after-hours page casts this to DateTime and shows it as the date to
                    // schedule.
                    parameterApos18.Add("agendamentoUnicoData", response.Mercado.DataHoraFechamento);
                    parameterApos18.Add("instituicaoFinanceira", InstituicaoFinanceira);
                    // Passes the original cart titles, not the calculated operations, because the
                    // after-hours page builds its own operations from Titulo objects.
                    parameterApos18.Add("paramListaTitulosCarrinho", ListaTitulosResumoAux);
                    // Relative navigation pushes the after-hours page onto the current stack, so
                    // this summary remains behind it.
                    await _navigationService.NavigateAsync("InvestirResumoHojeApos18Page", parameterApos18);
                    return;
                }

                // sucesso
                INavigationParameters parameters = new NavigationParameters();
                // These keys differ from the success page keys used by the schedule summaries,
                // because the detail page expects its own parameter names.
                parameters.Add("paramDetalhesOperacaoTipoOperacao", Enums.EnumTipoAgendamento.INVESTIMENTO);
                parameters.Add("paramDetalhesOperacaoNumeroProtocolo", response.Protocolo.NumeroProtocolo);
                parameters.Add("OrigemNavegacao", "INVESTIMENTO");
                // The absolute URI replaces the stack, ending on the operation detail page for the
                // new protocol.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/ConsultaDetalheOperacaoPage", parameters);
            });
        }
    }
}
