/*
 * Drives the summary screen for a RendaMais investment that is made now, scheduled monthly, or
 * both. OnNavigatedTo reads the navigation parameters and, according to the investment type, fills
 * the display strings and the two visibility flags. ExecuteConfirmarAsync later reuses that same
 * state (title, institution, tax evaluation, schedule date and month count) to call the confirm
 * and/or schedule use cases. On success it opens the confirmation page with the protocol numbers.
 * A navigation that carries a type must therefore come before any confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.RendaMais.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// Navigation, dialog, telemetry and settings go to the base class; doAsync and the
    /// connection/timeout status check used in confirmation also come from it.
    /// </summary>
    class RendaMaisResumoViewModel : TDBaseViewModel, INavigatedAware
    {
        InstituicaoFinanceira _instituicaoFinanceiraSelectedItem;
        public InstituicaoFinanceira InstituicaoFinanceiraSelectedItem
        {
            get => _instituicaoFinanceiraSelectedItem;
            set { SetProperty(ref _instituicaoFinanceiraSelectedItem, value); }
        }

        Titulo _titulo;
        public Titulo Titulo
        {
            get => _titulo;
            set { SetProperty(ref _titulo, value); }
        }

        /// <summary>
        /// Set only for the immediate and combined types, so it stays null on the scheduled-only
        /// path; the immediate confirmation takes its operation line from here.
        /// </summary>
        Models.Servicos.OperationValueAndTaxCalculationResponse _taxEvaluation;
        public Models.Servicos.OperationValueAndTaxCalculationResponse TaxEvaluation
        {
            get => _taxEvaluation;
            set { SetProperty(ref _taxEvaluation, value); }
        }

        /// <summary>
        /// Holds the integer value of EnumTipoInvestimentoRendaMais; it stays 0 until a navigation
        /// supplies a type, and it decides both which fields are shown and which confirmation
        /// branch runs.
        /// </summary>
        int _tipoInvestimento;
        public int TipoInvestimento
        {
            get => _tipoInvestimento;
            set { SetProperty(ref _tipoInvestimento, value); }
        }

        /// <summary>
        /// Kept as text because it comes in as a string parameter and is passed unchanged to
        /// AgendarOperacao.
        /// </summary>
        string _qtdMeses;
        public string QtdMeses
        {
            get => _qtdMeses;
            set { SetProperty(ref _qtdMeses, value); }
        }

        string _valorAgora;
        public string ValorAgora
        {
            get => _valorAgora;
            set { SetProperty(ref _valorAgora, value); }
        }

        string _valorAgendado;
        public string ValorAgendado
        {
            get => _valorAgendado;
            set { SetProperty(ref _valorAgendado, value); }
        }

        string _valorTotal;
        public string ValorTotal
        {
            get => _valorTotal;
            set { SetProperty(ref _valorTotal, value); }
        }

        /// <summary>
        /// Display text built by UtilData from the first-application DateTime; the confirmation
        /// parses this same string back with UtilData.DateStringToDateTime, so the formatting and
        /// the parsing must stay compatible.
        /// </summary>
        string _dataAgendamento;
        public string DataAgendamento
        {
            get => _dataAgendamento;
            set { SetProperty(ref _dataAgendamento, value); }
        }

        string _dataAgendamentoMercadoFechado;
        public string DataAgendamentoMercadoFechado
        {
            get => _dataAgendamentoMercadoFechado;
            set { SetProperty(ref _dataAgendamentoMercadoFechado, value); }
        }

        string _valorTaxa;
        public string ValorTaxa
        {
            get => _valorTaxa;
            set { SetProperty(ref _valorTaxa, value); }
        }

        /// <summary>
        /// Shows the immediate-investment section; the combined type sets this flag and
        /// IsVisibleAgendar together.
        /// </summary>
        bool _isVisibleAgora;
        public bool IsVisibleAgora
        {
            get => _isVisibleAgora;
            set { SetProperty(ref _isVisibleAgora, value); }
        }

        bool _isVisibleAgendar;
        public bool IsVisibleAgendar
        {
            get => _isVisibleAgendar;
            set { SetProperty(ref _isVisibleAgendar, value); }
        }

        /// <summary>
        /// The getter builds a new command each time it is read.
        /// </summary>
        public TDCommand DetalhesCommand
        {
            get => new TDCommand(async () => await ExecuteDetalhes());
        }

        public TDCommand ConfirmarCommand
        {
            get => new TDCommand(async () => await ExecuteConfirmarAsync());
        }

        readonly IDadosSessao _dadosSessao;
        readonly IConfirmarInvestimentoUseCase _confirmarInvestimentoUseCase;
        readonly IAgendarOperacaoUseCase _agendarOperacaoUseCase;

        public RendaMaisResumoViewModel(INavigationService navigationService, IDadosSettings dadosSettings,
                                        IDadosSessao dadosSessao,
                                        IConfirmarInvestimentoUseCase confirmarInvestimentoUseCase,
                                        IAgendarOperacaoUseCase agendarOperacaoUseCase, 
                                        IPageDialogService pageDialogService,
                                        ITelemetria telemetria)
                                        : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _confirmarInvestimentoUseCase = confirmarInvestimentoUseCase;
            _agendarOperacaoUseCase = agendarOperacaoUseCase;

            // Both sections stay hidden until OnNavigatedTo picks a type; a type that matches no
            // case leaves them hidden.
            IsVisibleAgora = false;
            IsVisibleAgendar = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
          
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A return from the details page carries no investment type, so the summary keeps what it shows.
            if (parameters != null && parameters.ContainsKey("tipoInvestimento"))
            {
              
                // The remaining keys are read with direct casts and no presence check, so every
                // navigation that sends tipoInvestimento must also send the title and the
                // institution, plus the keys its type needs below.
                TipoInvestimento = (int)parameters["tipoInvestimento"];
    
                Titulo = (Models.Titulo)parameters["paramListaTitulosCarrinho"];
                InstituicaoFinanceiraSelectedItem = (Models.InstituicaoFinanceira)parameters["instituicaoFinanceira"];

                switch (TipoInvestimento)
                {
                    case (int)EnumTipoInvestimentoRendaMais.AGORA:
                        IsVisibleAgora = true;

                        // The immediate case needs the precomputed tax evaluation from the
                        // previous page.
                        TaxEvaluation = (Models.Servicos.OperationValueAndTaxCalculationResponse)parameters["operationValueAndTaxCalculationResponse"];

                        // Both values are already formatted by the service. The fee is taken from
                        // the first operation line only, so the list must hold at least one entry.
                        ValorAgora = TaxEvaluation.TotalizadorOperacao.TotalOperacaoAjustadoFormatado;
                        ValorTaxa = TaxEvaluation.ListaTitulosOperacao[0].ValorTaxaB3Formatada;

                        // With only an immediate investment, the total is just the immediate
                        // amount.
                        ValorTotal = ValorAgora;

                        break;
                    case (int)EnumTipoInvestimentoRendaMais.AGENDAR:
                        IsVisibleAgendar = true;

                        // The scheduled case needs the first-application date and the month count;
                        // the amount comes from the title's cart value rather than from a tax
                        // evaluation.
                        DataAgendamento = UtilData.FormataDataDDMMYYYYSeparadorBarra((DateTime)parameters["agendamentoMensalDtPrimAplic"]);
                        QtdMeses = (string)parameters["agendamentoMensalQtdMeses"];
                        // The cart value is a decimal string; it is turned into a double and
                        // reformatted as currency.
                        ValorAgendado = UtilFormatacao.FormataNumeroComMoeda(UtilFormatacao.StringDecimalToDouble(Titulo.ValorOperacaoInformadoCarrinhoAgendar));

                        ValorTotal = ValorAgendado;

                        break;
                        case (int)EnumTipoInvestimentoRendaMais.AGENDAR_E_AGORA:
                        IsVisibleAgendar = true;
                        IsVisibleAgora = true;

                        // The combined case reads every parameter that both single cases read.
                        TaxEvaluation = (Models.Servicos.OperationValueAndTaxCalculationResponse)parameters["operationValueAndTaxCalculationResponse"];

                        DataAgendamento = UtilData.FormataDataDDMMYYYYSeparadorBarra((DateTime)parameters["agendamentoMensalDtPrimAplic"]);
                        QtdMeses = (string)parameters["agendamentoMensalQtdMeses"];
                        ValorAgora = TaxEvaluation.TotalizadorOperacao.TotalOperacaoAjustadoFormatado;
                        ValorAgendado = UtilFormatacao.FormataNumeroComMoeda(UtilFormatacao.StringDecimalToDouble(Titulo.ValorOperacaoInformadoCarrinhoAgendar));

                        // The total is computed numerically rather than from the formatted
                        // strings; for example, an adjusted immediate total of 100.50 plus a
                        // scheduled "200,00" parsed to 200 gives 300.50, which is then formatted
                        // as currency.
                        var valorTotal = TaxEvaluation.TotalizadorOperacao.TotalOperacaoAjustado + 
                                                UtilFormatacao.StringDecimalToDouble(Titulo.ValorOperacaoInformadoCarrinhoAgendar);

                        ValorTotal = UtilFormatacao.FormataNumeroComMoeda(valorTotal);

                        break;
                    // Any other type leaves the flags and values as they were.
                    default:
                        break;
                }
                
            }
        }



        /// <summary>
        /// Needs Titulo, set by an earlier navigation; only the title code is sent to the details
        /// page.
        /// </summary>
        public async Task ExecuteDetalhes()
        {
            var parans = new NavigationParameters();

            parans.Add("paramCodTituloRendaMaisInicial", this.Titulo.Codigo);

            await _navigationService.NavigateAsync("RendaMaisDetalhesPage", parans);
        }

        async Task ExecuteConfirmarAsync()
        {
            // The whole confirmation runs inside the base class's doAsync wrapper.
            await doAsync(async () =>
            {
                if (TipoInvestimento == (int)EnumTipoInvestimentoRendaMais.AGORA)
                {
                    // Sends only the tax-evaluated operation line whose title name matches the
                    // selected title. First throws if no line matches.
                    Models.Servicos.InvestmentResponse confirmarInvestimentoResponse =
                                await _confirmarInvestimentoUseCase.ConfirmarInvestimento(InstituicaoFinanceiraSelectedItem.Codigo,
                                    new List<TituloOperacao> { TaxEvaluation.ListaTitulosOperacao.Where(x => x.Titulo.Nome == Titulo.Nome).First() });

                    // Navigation happens only when the base-class check returns false for this
                    // response.
                    var confirmarStatus = await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(confirmarInvestimentoResponse, EnumFluxoConfirmacao.Investimento);
                    if (!confirmarStatus)
                    {
                        var param = new NavigationParameters();

                        param.Add("paramDetalhesOperacaoTipoOperacao", EnumTipoAgendamento.INVESTIMENTO);
                        param.Add("paramDetalhesOperacaoNumeroProtocolo", confirmarInvestimentoResponse.Protocolo.NumeroProtocolo);
                        param.Add("OrigemNavegacao", "INVESTIMENTO");
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisConfirmadoPage", param);
                    }
                }
                else if (TipoInvestimento == (int)EnumTipoInvestimentoRendaMais.AGENDAR)
                {
                    // The schedule request wraps the bare title in a new TituloOperacao, without
                    // the tax-evaluated line. The date is parsed back from DataAgendamento, and
                    // the month count and type are forwarded as stored.
                    List<TituloOperacao> titulos = new List<TituloOperacao> { new TituloOperacao { Titulo = Titulo } };

         

                    //Periodo Fixo
                    var response = await _agendarOperacaoUseCase.AgendarOperacao(InstituicaoFinanceiraSelectedItem.Codigo, 
                                                                                 titulos, 
                                                                                 UtilData.DateStringToDateTime(DataAgendamento),
                                                                                 EnumDuracaoAgendamento.ATE_NUM_OPER_PROG_INVESTIMENTO,
                                                                                 (int)EnumTipoAgendamento.INVESTIMENTO,
                                                                                 QtdMeses,
                                                                                 (int)EnumModalidadeAgendamento.INVEST_PROG_VALOR,
                                                                                 TipoInvestimento);

                    // The schedule response goes through the same status check as an investment
                    // response.
                    var status = await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, EnumFluxoConfirmacao.Investimento);
                    if (!status)
                    {
                        var param = new NavigationParameters();

                        param.Add("paramDetalhesOperacaoTipoOperacao", EnumTipoAgendamento.INVESTIMENTO);
                        // The scheduled path sends its protocol under the scheduling key, not the
                        // investment key used on the immediate path.
                        param.Add("paramDetalhesOperacaoAgendNumeroProtocolo", response.Protocolo.NumeroProtocolo);
                        param.Add("OrigemNavegacao", "INVESTIMENTO");
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisConfirmadoPage", param);
                    }

                }
                else
                {
                    //Agendar
                    List<TituloOperacao> titulos = new List<TituloOperacao> { new TituloOperacao { Titulo = Titulo } };
                    // This branch handles the combined type and also any type other than the two
                    // above, 0 included. It schedules first, then confirms the immediate
                    // investment, and TaxEvaluation must be non-null here.
                    var agendar = await _agendarOperacaoUseCase.AgendarOperacao(InstituicaoFinanceiraSelectedItem.Codigo, 
                                                                                titulos, 
                                                                                UtilData.DateStringToDateTime(DataAgendamento),
                                                                                EnumDuracaoAgendamento.ATE_NUM_OPER_PROG_INVESTIMENTO, 
                                                                                (int)EnumTipoAgendamento.INVESTIMENTO,
                                                                                QtdMeses, 
                                                                                (int)EnumModalidadeAgendamento.INVEST_PROG_VALOR, 
                                                                                TipoInvestimento);

                    //Investir Agora
                    Models.Servicos.InvestmentResponse confirmarInvestimentoResponse =
                                await _confirmarInvestimentoUseCase.ConfirmarInvestimento(InstituicaoFinanceiraSelectedItem.Codigo,
                                    new List<TituloOperacao> { TaxEvaluation.ListaTitulosOperacao.Where(x => x.Titulo.Nome == Titulo.Nome).First() });

                    // Only the investment response is checked; the schedule response is used just
                    // for its protocol number below.
                    var confirmarStatus = await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(confirmarInvestimentoResponse, EnumFluxoConfirmacao.Investimento);
                    if (!confirmarStatus)
                    {
                        var param = new NavigationParameters();

                        param.Add("paramDetalhesOperacaoTipoOperacao", EnumTipoAgendamento.INVESTIMENTO);
                        param.Add("paramDetalhesOperacaoNumeroProtocolo", confirmarInvestimentoResponse.Protocolo.NumeroProtocolo);
                        // The confirmation page gets both protocols, one under each key, so it can
                        // show the immediate and the scheduled operation.
                        param.Add("paramDetalhesOperacaoAgendNumeroProtocolo", agendar.Protocolo.NumeroProtocolo);
                        param.Add("OrigemNavegacao", "INVESTIMENTO");
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisConfirmadoPage", param);
                    }
                }
            });
            
        }
    }
}
