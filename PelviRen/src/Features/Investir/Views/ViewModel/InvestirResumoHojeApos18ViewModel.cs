/*
 * Summarizes and submits an immediate investment as a single scheduled operation.
 * InvestirResumoHojeViewModel navigates here when the confirmation response reports the market
 * closed, passing the closing date as "agendamentoUnicoData" along with the institution and the
 * raw cart titles. OnNavigatedTo shows those values and their total on a fresh navigation.
 * ExecuteAgendarAsync sends them through AgendarOperacao with a one-off duration. Unlike the other
 * schedule summaries, it navigates to the success page only when the base class ProcessarResposta
 * accepts the response, after the connection and timeout check has passed.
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
    public class InvestirResumoHojeApos18ViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Holds the cart titles exactly as the previous page passed them. They are both displayed
        /// and submitted.
        /// </summary>
        public ObservableCollection<Titulo> ListaTitulosResumo { get; }

        /// <summary>
        /// Public field without change notification. Its Codigo identifies the institution in the
        /// scheduling request.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        public string InstituicaoFinanceiraNome
        {
            get => _instituicaoFinanceiraNome;
            set => SetProperty(ref _instituicaoFinanceiraNome, value);
        }

        /// <summary>
        /// The market closing date received from the immediate flow, kept as formatted text and
        /// parsed back at submission.
        /// </summary>
        private string _data;
        public string Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        /// <summary>
        /// Currency-formatted total for display. It is recalculated from the titles rather than
        /// taken from the earlier tax calculation.
        /// </summary>
        private string _valorTotal;
        public string ValorTotal
        {
            get => _valorTotal;
            set => SetProperty(ref _valorTotal, value);
        }

        private readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// A new TDCommand is created each time the binding reads it.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteAgendarAsync());

        public InvestirResumoHojeApos18ViewModel(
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
            // Only a New navigation loads data, so returning to this page keeps the current
            // summary.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                // The caller must put a DateTime under this key. The immediate flow passes
                // Mercado.DataHoraFechamento.
                Data = UtilData.FormataDataDDMMYYYYSeparadorBarra(((DateTime)parameters["agendamentoUnicoData"]));
                foreach (Titulo t in (List<Titulo>)(parameters["paramListaTitulosCarrinho"]))
                {
                    ListaTitulosResumo.Add(t);
                }
                // Sums each title's ValorOperacaoInformadoCarrinho after converting it from a
                // decimal string to double. For example, 10 and 15.5 give 25.5, formatted to two
                // decimals with currency.
                ValorTotal = UtilFormatacao.FormataNumeroComMoeda(ListaTitulosResumo.Sum(t => UtilFormatacao.StringDecimalToDouble(t.ValorOperacaoInformadoCarrinho)), 2);
            }
        }

        async Task ExecuteAgendarAsync()
        {
            await doAsync(async () =>
            {
                List<TituloOperacao> listaTitulosInformados = new List<TituloOperacao>();

                // Each title becomes a TituloOperacao with only Titulo set.
                foreach (Titulo t in ListaTitulosResumo)
                {
                    listaTitulosInformados.Add(
                        new TituloOperacao
                        {
                            Titulo = t
                        }
                    );
                }

                // Scheduled as a single investment with APENAS_INVESTIMENTO and no count, using
                // the closing date as the operation date.
                Models.Servicos.SchedulingPostResponse response = await _agendarOperacaoUseCase.AgendarOperacao(
                    InstituicaoFinanceira.Codigo, 
                    listaTitulosInformados, 
                    UtilData.DateStringToDateTime(Data), 
                    Enums.EnumDuracaoAgendamento.APENAS_INVESTIMENTO, 
                    (int)Enums.EnumTipoAgendamento.INVESTIMENTO, 
                    string.Empty, 
                    (int)Enums.EnumModalidadeAgendamento.INVEST_PROG_VALOR, 
                    null
                );

                // erro
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, Enums.EnumFluxoConfirmacao.Investimento))
                    return;

                // sucesso
                if (await ProcessarResposta(response))
                {
                    // Reached only when ProcessarResposta returned true. Otherwise the method ends
                    // and the page stays open.
                    INavigationParameters parameters = new NavigationParameters();
                    parameters.Add("fluxoConfirmacao", Enums.EnumFluxoConfirmacao.Investimento);
                    // Protocolo is read only after both checks passed.
                    parameters.Add("numeroProtocolo", response.Protocolo.NumeroProtocolo);
                    // The absolute URI resets the stack to the menu path ending at the success
                    // page.
                    await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/InvestirConfirmacaoSucessoPage", parameters);
                }
            });
        }
    }
}
