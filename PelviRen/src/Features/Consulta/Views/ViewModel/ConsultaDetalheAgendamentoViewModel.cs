/*
 * Receives the schedule type and protocol number as navigation parameters and sets the three type
 * flags from them. It then loads the detail through the reinvestment use case or the
 * investment/redemption one. Both responses share a base type, so the header is filled the same
 * way for either, and the situation text then decides whether the cancel button shows. The numeric
 * type and protocol stay in private fields for cancelling and for opening an operation's detail.
 * Cards open that detail, and reinvestment cards can also show why they are in their situation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.Constantes;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Consulta.Views.ViewModel
{
    /// <summary>
    /// Detail of one schedule: its header and one card per bond, investment/redemption or
    /// reinvestment (type 3). A schedule still running can be cancelled, which returns to the
    /// list with it reloaded.
    /// </summary>
    public class ConsultaDetalheAgendamentoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// The first two use cases load the detail, chosen by IsReinvestimento; the third cancels
        /// the schedule.
        /// </summary>
        private readonly IGetDetalheAgendamentoUseCase _getDetalheAgendamentoUseCase;
        private readonly IGetDetalheReinvestimentoUseCase _getDetalheReinvestimentoUseCase;
        private readonly ICancelarAgendamentoUseCase _cancelarAgendamentoUseCase;

        /// <summary>
        /// Numeric values from navigation, kept for cancelling and for the fallback operation type;
        /// the screen shows the NumeroProtocolo string property instead.
        /// </summary>
        private int tipoAgendamento;
        private int numeroProtocolo;

        /// <summary>
        /// Cards for investment and redemption schedules; they are filled only when the type is not
        /// reinvestment.
        /// </summary>
        public ObservableCollection<DadosConsultaTitulosResgateInvestimento> ListaTitulosResgateInvestimento { get; }

        /// <summary>
        /// Cards for reinvestment schedules; after a load, only one of the two lists has items.
        /// </summary>
        public ObservableCollection<DadosConsultaTitulosReinvestimento> ListaTitulosReinvestimento { get; }

        /// <summary>
        /// The three flags are set together in OnNavigatedTo by comparing the type code with
        /// EnumTipoAgendamento, and IsReinvestimento also picks which use case loads the detail.
        /// </summary>
        bool _isInvestimento;
        public bool IsInvestimento
        {
            get => _isInvestimento;
            set => SetProperty(ref _isInvestimento, value);
        }

        bool _isResgate;
        public bool IsResgate
        {
            get => _isResgate;
            set => SetProperty(ref _isResgate, value);
        }

        bool _isReinvestimento;
        public bool IsReinvestimento
        {
            get => _isReinvestimento;
            set => SetProperty(ref _isReinvestimento, value);
        }

        Agendamento _agendamento;
        public Agendamento Agendamento
        {
            get => _agendamento;
            set => SetProperty(ref _agendamento, value);
        }

        /// <summary>
        /// The protocol text shown on screen prefers the number in the response and falls back to
        /// the one passed in.
        /// </summary>
        string _numeroProtocolo;
        public string NumeroProtocolo
        {
            get => _numeroProtocolo;
            set => SetProperty(ref _numeroProtocolo, value);
        }

        string _nomeInstituicaoFinanceira;
        public string NomeInstituicaoFinanceira
        {
            get => _nomeInstituicaoFinanceira;
            set => SetProperty(ref _nomeInstituicaoFinanceira, value);
        }

        string _duracaoAgendamentoFormatada;
        public string DuracaoAgendamentoFormatada
        {
            get => _duracaoAgendamentoFormatada;
            set => SetProperty(ref _duracaoAgendamentoFormatada, value);
        }

        /// <summary>
        /// Starts as the optional paramSituacaoProtocolo, or null; a non-empty situation on the
        /// loaded schedule replaces it.
        /// </summary>
        string _situacaoProtocolo;
        public string SituacaoProtocolo
        {
            get => _situacaoProtocolo;
            set => SetProperty(ref _situacaoProtocolo, value);
        }

        /// <summary>
        /// Set after each load from SituacaoProtocolo; a null or empty situation leaves the button
        /// visible.
        /// </summary>
        bool _isExibeBotaoCancelar;
        public bool IsExibeBotaoCancelar
        {
            get => _isExibeBotaoCancelar;
            set => SetProperty(ref _isExibeBotaoCancelar, value);
        }

        /// <summary>
        /// Each read of a command property builds a new command, as with the other commands here.
        /// </summary>
        public TDCommand CancelarAgendamentoCommand
        {
            get => new TDCommand(async () => await ExecuteCancelarAgendamentoAsync());
        }

        /// <summary>
        /// The card passes its own item, and its operation opens the operation detail page.
        /// </summary>
        public TDCommand<DadosConsultaTitulosResgateInvestimento> VerOperacaoResgInvestCommand
        {
            get => new TDCommand<DadosConsultaTitulosResgateInvestimento>(async (item) => await ExecuteVerOperacaoAsync(item.Operacao));
        }

        public TDCommand<DadosConsultaTitulosReinvestimento> VerOperacaoReinvCommand
        {
            get => new TDCommand<DadosConsultaTitulosReinvestimento>(async (item) => await ExecuteVerOperacaoAsync(item.Operacao));
        }

        public TDCommand<DadosConsultaTitulosReinvestimento> ExibirInfoMotivoSituacaoReinvCommand
        {
            get => new TDCommand<DadosConsultaTitulosReinvestimento>(async (item) => await ExecuteExibirInfoMotivoSituacaoAsync(item));
        }

        public ConsultaDetalheAgendamentoViewModel(INavigationService navigationService,
                                                   IPageDialogService pageDialogService,
                                                   ITelemetria telemetria,
                                                   IDadosSettings dadosSettings,
                                                   IGetDetalheAgendamentoUseCase getDetalheAgendamentoUseCase,
                                                   IGetDetalheReinvestimentoUseCase getDetalheReinvestimentoUseCase,
                                                   ICancelarAgendamentoUseCase cancelarAgendamentoUseCase) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDetalheAgendamentoUseCase = getDetalheAgendamentoUseCase;
            _getDetalheReinvestimentoUseCase = getDetalheReinvestimentoUseCase;
            _cancelarAgendamentoUseCase = cancelarAgendamentoUseCase;
            ListaTitulosResgateInvestimento = new ObservableCollection<DadosConsultaTitulosResgateInvestimento>();
            ListaTitulosReinvestimento = new ObservableCollection<DadosConsultaTitulosReinvestimento>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Runs only on a new navigation, so coming back from an operation detail keeps the loaded
        /// cards without loading them again.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!parameters.GetNavigationMode().Equals(NavigationMode.New))
                return;

            // Convert.ToInt32 accepts the value whether it came as an int or as a numeric string;
            // a null value gives 0.
            tipoAgendamento = Convert.ToInt32(parameters["paramDetalheAgendamentoTipo"]);
            numeroProtocolo = Convert.ToInt32(parameters["paramDetalheAgendamentoProtocolo"]);
            SituacaoProtocolo = parameters.ContainsKey("paramSituacaoProtocolo") ? (string)parameters["paramSituacaoProtocolo"] : null;

            IsInvestimento = tipoAgendamento == (int)EnumTipoAgendamento.INVESTIMENTO;
            IsResgate = tipoAgendamento == (int)EnumTipoAgendamento.RESGATE;
            IsReinvestimento = tipoAgendamento == (int)EnumTipoAgendamento.REINVESTIMENTO;

            await CarregarDetalheAgendamentoAsync();
        }

        private async Task CarregarDetalheAgendamentoAsync()
        {
            await doAsync(async () =>
            {
                BaseDetailResponse response;
                // Both lists are cleared first so that a reload does not mix in cards from the
                // previous load.
                ListaTitulosResgateInvestimento.Clear();
                ListaTitulosReinvestimento.Clear();

                if (IsReinvestimento)
                {
                    var reinvestimento = await _getDetalheReinvestimentoUseCase.GetDetalheReinvestimento(numeroProtocolo);
                    // A null list of bonds gives no cards instead of an exception.
                    foreach (var item in reinvestimento.DadosTitulosReinvestimento ?? new List<DadosConsultaTitulosReinvestimento>())
                        ListaTitulosReinvestimento.Add(item);
                    response = reinvestimento;
                }
                else
                {
                    // This branch covers investment and redemption alike, so the type code is
                    // passed on along with the protocol.
                    var agendamento = await _getDetalheAgendamentoUseCase.GetDetalheAgendamento(tipoAgendamento, numeroProtocolo);
                    foreach (var item in agendamento.DadosTitulosResgateInvestimento ?? new List<DadosConsultaTitulosResgateInvestimento>())
                    {
                        // The formatted date is a plain property; nothing else fills it.
                        item.DataOperacaoFormatada = UtilData.FormataDataDDMMYYYYSeparadorBarra(item.DataOperacao);
                        ListaTitulosResgateInvestimento.Add(item);
                    }
                    response = agendamento;
                }

                // Both responses are read as BaseDetailResponse, so the header is filled the same
                // way after either branch.
                Agendamento = response.Agendamento;
                // Example: with no Protocolo in the response and 12345 passed in, the screen shows
                // "12345".
                NumeroProtocolo = (response.Protocolo?.NumeroProtocolo ?? numeroProtocolo).ToString();
                NomeInstituicaoFinanceira = response.InstituicaoFinanceira?.Nome;
                // Stays null when the response has no schedule, so the header leaves the duration
                // empty.
                DuracaoAgendamentoFormatada = Agendamento?.GetDuracaoAgendamentoFormatada();
                if (!string.IsNullOrEmpty(Agendamento?.SituacaoProtocolo))
                    SituacaoProtocolo = Agendamento.SituacaoProtocolo;

                // Only a schedule that is neither cancelled nor finished can still be cancelled.
                var situacao = SituacaoProtocolo ?? string.Empty;
                // Case-insensitive substring test: "Cancelado" or "CONCLUÍDO" hides the button,
                // while "Em andamento" keeps it.
                IsExibeBotaoCancelar = new[] { "cancel", "conclu", "realiz" }
                    .All(s => situacao.IndexOf(s, StringComparison.OrdinalIgnoreCase) < 0);
            });
        }

        private async Task ExecuteCancelarAgendamentoAsync()
        {
            // The question is asked before doAsync, so answering Não makes no call and leaves the
            // screen as it was.
            var confirmado = await _pageDialogService.DisplayAlertAsync("DrataDex", "Deseja cancelar este agendamento?", "Sim", "Não");
            if (!confirmado)
                return;

            await doAsync(async () =>
            {
                // Uses the type and protocol received in navigation, not the displayed protocol
                // text.
                await _cancelarAgendamentoUseCase.CancelarAgendamento(tipoAgendamento, numeroProtocolo);
                // The success alert is awaited before going back, so it is dismissed while this
                // page is still open.
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Agendamento cancelado com sucesso.", "OK");

                // The list reloads with its last filter on this key.
                await _navigationService.GoBackAsync(new NavigationParameters { { "paramBackCancelarAgendSucesso", true } });
            });
        }

        private async Task ExecuteVerOperacaoAsync(Operacao operacao)
        {
            // An operation without TipoOperacao sends the schedule's own type code; for example,
            // such a card on a redemption schedule sends the redemption code.
            INavigationParameters parans = new NavigationParameters
            {
                { ConstantesSistema.PARAM_DETALHE_OPERACAO_TIPO_OP, operacao.TipoOperacao?.Codigo ?? tipoAgendamento },
                { ConstantesSistema.PARAM_DETALHE_OPERACAO_NUM_PROTOCOLO, operacao.NumeroProtocolo }
            };
            await _navigationService.NavigateAsync("ConsultaDetalheOperacaoPage", parans);
        }

        private async Task ExecuteExibirInfoMotivoSituacaoAsync(DadosConsultaTitulosReinvestimento item)
        {
            // A card without the reason link ignores the tap; otherwise the alert's title is the
            // situation and its body is the detail.
            if (item.IsExibeLinkMotivoSituacao)
                await _pageDialogService.DisplayAlertAsync(item.Situacao, item.DetalheSituacao, "OK");
        }
    }
}
