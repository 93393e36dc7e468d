/*
 * Shows the summary of a monthly recurring investment schedule and submits it. OnNavigatedTo fills
 * the bindable fields from navigation parameters on a fresh navigation: the institution, the first
 * application date, the month count and the cart titles, plus their summed value. ConfirmarCommand
 * runs ExecuteAgendarAsync. It wraps each summary title in a TituloOperacao and sends the schedule
 * through IAgendarOperacaoUseCase. If the base class reports a dropped connection or timeout, it
 * stops there. Otherwise it resets navigation to the success page, carrying the returned protocol
 * number.
 */
using System;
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
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    public class InvestirResumoAgendamentoMensalViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Filled in OnNavigatedTo and read again in ExecuteAgendarAsync. The same titles both
        /// drive the display and form the request.
        /// </summary>
        public ObservableCollection<Titulo> ListaTitulosResumo { get; }

        /// <summary>
        /// Plain public field with no change notification. Its Codigo goes into the request, while
        /// only its name is bound, through InstituicaoFinanceiraNome.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        public string InstituicaoFinanceiraNome
        {
            get => _instituicaoFinanceiraNome;
            set => SetProperty(ref _instituicaoFinanceiraNome, value);
        }

        /// <summary>
        /// Held only as formatted text. ExecuteAgendarAsync parses it back with
        /// UtilData.DateStringToDateTime, so both utilities must agree on the format.
        /// </summary>
        private string _dataPrimAplicacao;
        public string DataPrimAplicacao
        {
            get => _dataPrimAplicacao;
            set => SetProperty(ref _dataPrimAplicacao, value);
        }

        /// <summary>
        /// Received as text from the previous page and passed on to AgendarOperacao as the
        /// schedule's count argument.
        /// </summary>
        private string _quantidadeMeses;
        public string QuantidadeMeses
        {
            get => _quantidadeMeses;
            set => SetProperty(ref _quantidadeMeses, value);
        }

        /// <summary>
        /// Display-only currency text. It is never sent with the request.
        /// </summary>
        private string _totalAgendadoMensal;
        public string TotalAgendadoMensal
        {
            get => _totalAgendadoMensal;
            set => SetProperty(ref _totalAgendadoMensal, value);
        }

        private readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Each read of this property builds a new TDCommand around ExecuteAgendarAsync.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteAgendarAsync());

        public InvestirResumoAgendamentoMensalViewModel(
            IAgendarOperacaoUseCase agendarOperacaoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSessao dadosSessao,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _agendarOperacaoUseCase = agendarOperacaoUseCase;
            _dadosSessao = dadosSessao;
            ListaTitulosResumo = new ObservableCollection<Titulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a New navigation loads parameters. Coming back to this page keeps whatever is
            // already shown.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // Each key must be present with exactly the cast type. A missing key or a
                // different type makes the cast throw here.
                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                DataPrimAplicacao = UtilData.FormataDataDDMMYYYYSeparadorBarra(((DateTime)parameters["agendamentoMensalDtPrimAplic"]));
                QuantidadeMeses = (string)parameters["agendamentoMensalQtdMeses"];
                foreach (Titulo t in (List<Titulo>)(parameters["paramListaTitulosCarrinho"]))
                {
                    ListaTitulosResumo.Add(t);
                }
                // Each ValorOperacaoInformadoCarrinho string is converted to double and summed,
                // then formatted with currency and 2 decimals. For example, values 100 and 50.5
                // sum to 150.5 and display as 150.50 with the currency mark.
                TotalAgendadoMensal = UtilFormatacao.FormataNumeroComMoeda(ListaTitulosResumo.Sum(t => UtilFormatacao.StringDecimalToDouble(t.ValorOperacaoInformadoCarrinho)), 2);
            }
        }

        async Task ExecuteAgendarAsync()
        {
            await doAsync(async () =>
            {
                // Only Titulo is set on each TituloOperacao. Every other field keeps its default.
                List<TituloOperacao> listaTitulosInformados = new List<TituloOperacao>();

                foreach (Titulo t in ListaTitulosResumo)
                {
                    listaTitulosInformados.Add(
                        new TituloOperacao
                        {
                            Titulo = t
                        }
                    );
                }

                // Monthly form of the call. The duration is ATE_NUM_OPER_PROG_INVESTIMENTO, the
                // count slot carries QuantidadeMeses, and type and modality are passed as their
                // int values.
                Models.Servicos.SchedulingPostResponse response = await _agendarOperacaoUseCase.AgendarOperacao(
                    InstituicaoFinanceira.Codigo, 
                    listaTitulosInformados, 
                    UtilData.DateStringToDateTime(DataPrimAplicacao), 
                    Enums.EnumDuracaoAgendamento.ATE_NUM_OPER_PROG_INVESTIMENTO, 
                    (int)Enums.EnumTipoAgendamento.INVESTIMENTO, 
                    QuantidadeMeses.ToString(), 
                    (int)Enums.EnumModalidadeAgendamento.INVEST_PROG_VALOR, 
                    null
                );

                // erro
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, Enums.EnumFluxoConfirmacao.Investimento))
                    return;

                // sucesso
                INavigationParameters parameters = new NavigationParameters();
                parameters.Add("fluxoConfirmacao", Enums.EnumFluxoConfirmacao.Investimento);
                // Read only after the error check returned false, so a successful response is
                // expected to carry Protocolo.
                parameters.Add("numeroProtocolo", response.Protocolo.NumeroProtocolo);
                // The absolute URI rebuilds the stack as Menu, TDNavigationPage, then the success
                // page, so the summary cannot be reached again with Back.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/InvestirConfirmacaoSucessoPage", parameters);
            });
        }
    }
}
