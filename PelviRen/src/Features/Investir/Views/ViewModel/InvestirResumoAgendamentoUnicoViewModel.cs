/*
 * Shows the summary of a single investment scheduled for one date and submits it. It follows the
 * same path as the monthly schedule, with two differences: there is no month count, and the date
 * comes from "agendamentoUnicoData". OnNavigatedTo loads the institution, date and cart titles
 * once per fresh navigation and totals their values. ExecuteAgendarAsync turns the titles into
 * TituloOperacao items and calls AgendarOperacao with a one-off duration. It either stops on a
 * connection or timeout result handled by the base class, or resets navigation to the success page
 * with the protocol number.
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
    public class InvestirResumoAgendamentoUnicoViewModel : TDBaseViewModel, INavigatedAware
    {
        public ObservableCollection<Titulo> ListaTitulosResumo { get; }

        /// <summary>
        /// Public field without notification. Codigo is sent at confirmation, and Nome is copied to
        /// the bound property.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        public string InstituicaoFinanceiraNome
        {
            get => _instituicaoFinanceiraNome;
            set => SetProperty(ref _instituicaoFinanceiraNome, value);
        }

        /// <summary>
        /// Formatted text of the scheduled date. ExecuteAgendarAsync converts it back to a
        /// DateTime, so the format must survive the round trip.
        /// </summary>
        private string _data;
        public string Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        /// <summary>
        /// Formatted sum of the cart values, shown only on screen.
        /// </summary>
        private string _totalAgendado;
        public string TotalAgendado
        {
            get => _totalAgendado;
            set => SetProperty(ref _totalAgendado, value);
        }

        private readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// A fresh TDCommand is produced on every get.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteAgendarAsync());

        public InvestirResumoAgendamentoUnicoViewModel(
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
            // Parameters are read only for a New navigation. A Back return leaves the loaded
            // summary untouched.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                // The parameter must hold a DateTime. Unboxing any other type or null throws.
                Data = UtilData.FormataDataDDMMYYYYSeparadorBarra(((DateTime)parameters["agendamentoUnicoData"]));
                foreach (Titulo t in (List<Titulo>)(parameters["paramListaTitulosCarrinho"]))
                {
                    ListaTitulosResumo.Add(t);
                }
                // Decimal strings from the cart are converted to double before summing. For
                // example, 20 and 30.25 give 50.25, formatted to two decimals with currency.
                TotalAgendado = UtilFormatacao.FormataNumeroComMoeda(ListaTitulosResumo.Sum(t => UtilFormatacao.StringDecimalToDouble(t.ValorOperacaoInformadoCarrinho)), 2);
            }
        }

        async Task ExecuteAgendarAsync()
        {
            await doAsync(async () =>
            {
                List<TituloOperacao> listaTitulosInformados = new List<TituloOperacao>();

                // One TituloOperacao per title, in the collection's order, with only Titulo
                // filled.
                foreach (Titulo t in ListaTitulosResumo)
                {
                    listaTitulosInformados.Add(
                        new TituloOperacao
                        {
                            Titulo = t
                        }
                    );
                }

                // Single-run duration APENAS_INVESTIMENTO. string.Empty fills the count slot
                // because there is no number of months here.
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
                INavigationParameters parameters = new NavigationParameters();
                parameters.Add("fluxoConfirmacao", Enums.EnumFluxoConfirmacao.Investimento);
                // Protocolo is dereferenced only after the error check returned false.
                parameters.Add("numeroProtocolo", response.Protocolo.NumeroProtocolo);
                // Absolute navigation replaces the whole stack, so after success the back history
                // starts at the menu.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/InvestirConfirmacaoSucessoPage", parameters);
            });
        }
    }
}
