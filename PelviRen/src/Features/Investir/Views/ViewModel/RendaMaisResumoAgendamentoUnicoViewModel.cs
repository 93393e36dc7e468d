/*
 * Shows the summary of a one-time investment schedule and submits it. On first arrival
 * OnNavigatedTo reads the financial institution, the chosen date and the cart bonds from the
 * navigation parameters, shows the institution name and formatted date, fills ListaTitulosResumo
 * and totals the typed amounts. ConfirmarCommand sends those bonds, the institution code and the
 * date to the scheduling use case, then either stops when the base helper returns true or opens
 * the success page with the returned protocol number.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Investir.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using PelviRen.Enums;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// Renda Mais Resumo Agendamento Único ViewModel
    /// </summary>
    public class RendaMaisResumoAgendamentoUnicoViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Inicializa uma nova instância da classe de Renda Mais Resumo Agendamento Único ViewModel
        /// </summary>
        public RendaMaisResumoAgendamentoUnicoViewModel(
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
            _agendarOperacaoUseCase = agendarOperacaoUseCase;
            _dadosSessao = dadosSessao;
            
            ListaTitulosResumo = new ObservableCollection<Titulo>();
        }

        /// <summary>
        /// Instituição Financeira 
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;

        /// <summary>
        /// Lista de títulos do resumo
        /// </summary>
        public ObservableCollection<Titulo> ListaTitulosResumo { get; }
       
        private string _instituicaoFinanceiraNome;
        /// <summary>
        /// Nome da Instituição Financeira 
        /// </summary>
        public string InstituicaoFinanceiraNome
        {
            get { return _instituicaoFinanceiraNome; }
            set
            {
                SetProperty(ref _instituicaoFinanceiraNome, value);
            }
        }

        private string _data;
        /// <summary>
        /// Data em formato de texto
        /// </summary>
        public string Data
        {
            get { return _data; }
            set
            {
                SetProperty(ref _data, value);
            }
        }

        private string _totalAgendado;
        /// <summary>
        /// Total Agendado
        /// </summary>
        public string TotalAgendado
        {
            get { return _totalAgendado; }
            set
            {
                SetProperty(ref _totalAgendado, value);
            }
        }

        /// <summary>
        /// Confirmar
        /// </summary>
        public TDCommand ConfirmarCommand
        {
            // A new command is built on each read, and it awaits ExecuteAgendarAsync.
            get => new TDCommand(async () => await ExecuteAgendarAsync());
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters) { }

        /// <inheritdoc />
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a New navigation loads parameters; ListaTitulosResumo is only ever appended to,
            // so loading again in another mode would repeat its rows.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The whole object is kept because ExecuteAgendarAsync needs its Codigo, while
                // only the name is displayed.
                InstituicaoFinanceira = (Models.InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                // Unboxing cast, so a value that is not a DateTime throws here.
                DateTime data = (DateTime)parameters["agendamentoUnicoData"];
                // Only this formatted text is kept, and ExecuteAgendarAsync turns it back into a
                // date with UtilData.DateStringToDateTime, so this format and that parser have to
                // agree.
                Data = UtilData.FormataDataDDMMYYYYSeparadorBarra(data);

                List<Titulo> listaTitulos = (List<Titulo>)parameters["paramListaTitulosCarrinho"];
                foreach (Titulo titulo in listaTitulos)
                {
                    ListaTitulosResumo.Add(titulo);
                }

                // Each bond's ValorOperacaoInformadoCarrinho string is converted to double, the
                // results are summed and the sum is formatted as currency with 2 decimals; amounts
                // converting to 100.5 and 200 give 300.5, shown with two decimal places.
                TotalAgendado = UtilFormatacao.FormataNumeroComMoeda(ListaTitulosResumo.Sum(t => UtilFormatacao.StringDecimalToDouble(t.ValorOperacaoInformadoCarrinho)), 2);
            }
        }

        private async System.Threading.Tasks.Task ExecuteAgendarAsync()
        {
            await doAsync(async () =>
            {
                // Each summary bond is wrapped in a TituloOperacao with only Titulo set.
                var listaTitulosOperacao = new List<TituloOperacao>();
                foreach (Titulo titulo in ListaTitulosResumo)
                {
                    listaTitulosOperacao.Add(new TituloOperacao { Titulo = titulo });
                }

                // The fixed arguments describe an investment-only schedule of type INVESTIMENTO
                // with modality INVEST_PROG_VALOR, plus an empty string argument.
                var response = await _agendarOperacaoUseCase.AgendarOperacao(InstituicaoFinanceira.Codigo,
                                                                             listaTitulosOperacao,
                                                                             UtilData.DateStringToDateTime(Data),
                                                                             EnumDuracaoAgendamento.APENAS_INVESTIMENTO,
                                                                             (int)EnumTipoAgendamento.INVESTIMENTO,
                                                                             string.Empty,
                                                                             (int)EnumModalidadeAgendamento.INVEST_PROG_VALOR);

                // A true result from the base helper for the investment flow ends the method here,
                // with no navigation.
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, EnumFluxoConfirmacao.Investimento)) return;

                var navigationParams = new NavigationParameters
                {
                    { "fluxoConfirmacao", EnumFluxoConfirmacao.Investimento },
                    { "numeroProtocolo", response.Protocolo.NumeroProtocolo }
                };

                // An absolute URI, which in Prism rebuilds the navigation stack from Menu, so
                // going back cannot return to this summary after confirming.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/InvestirConfirmacaoSucessoPage", navigationParams);
            });
        }
    }
}
