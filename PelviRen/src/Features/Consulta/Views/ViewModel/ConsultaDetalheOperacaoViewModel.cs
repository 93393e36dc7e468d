/*
 * Shows one operation's detail. A new navigation reads the operation type and protocol from the
 * parameters, notes whether the user came from an investment, and loads the detail once inside
 * doAsync. The load fills the header fields, the bond list, the progress step values, the payment
 * status text and the flag that shows the PIX button. The PIX command asks for a PagTesouro
 * payment URL using the protocol kept by the load, then opens it in WebViewPagTesouroPage, so the
 * load must finish before the command is used. The status command only shows an explanatory alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.Constantes;
using PelviRen.DadosLocais;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Features.Consulta.ViewModels;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Consulta.Views.ViewModel
{
    /// <summary>
    /// Detail of one operation: protocol, institution, date, progress steps, bonds and the
    /// PagTesouro (PIX) payment. Opened from the operations list or right after an investment.
    /// </summary>
    public class ConsultaDetalheOperacaoViewModel : TDBaseViewModel, INavigatedAware, IConsultaDetalheOperacaoPageModel
    {
        private readonly IGetDetalheOperacaoUseCase _getDetalheOperacaoUseCase;
        private readonly IPagTesouroRequestPaymentRequestUseCase _pagTesouroRequestUseCase;

        /// <summary>
        /// PaymentInformationStatus code of a paid order.
        /// </summary>
        private const int CODIGO_STATUS_PAGO = 5;

        /// <summary>
        /// Protocol that ExecutePagTesouro sends. Only CarregarDetalheOperacaoAsync sets it, so it
        /// stays 0 until a load has run.
        /// </summary>
        private int numeroProtocoloOperacao;

        public ObservableCollection<DadosNegociacaoTitulo> ListaTitulosDetalhesOperacao { get; }

        /// <summary>
        /// Step index drawn as cancelled: 3 for a cancelled operation, 0 otherwise.
        /// </summary>
        int _stepCancelado;
        public int StepCancelado
        {
            get => _stepCancelado;
            set => SetProperty(ref _stepCancelado, value);
        }

        /// <summary>
        /// Number of steps reached, 1 to 3, as computed in CarregarDetalheOperacaoAsync.
        /// </summary>
        int _stepCompleto;
        public int StepCompleto
        {
            get => _stepCompleto;
            set => SetProperty(ref _stepCompleto, value);
        }

        string _pedidoEfetuado;
        public string PedidoEfetuado
        {
            get => _pedidoEfetuado;
            set => SetProperty(ref _pedidoEfetuado, value);
        }

        string _legendaUltimoStep;
        public string LegendaUltimoStep
        {
            get => _legendaUltimoStep;
            set => SetProperty(ref _legendaUltimoStep, value);
        }

        /// <summary>
        /// True only when the institution accepts PagTesouro, the operation is not cancelled and
        /// the payment code is not the paid one.
        /// </summary>
        bool _flagPagTesouro;
        public bool FlagPagTesouro
        {
            get => _flagPagTesouro;
            set => SetProperty(ref _flagPagTesouro, value);
        }

        bool _origemPagina;
        public bool OrigemPagina
        {
            get => _origemPagina;
            set => SetProperty(ref _origemPagina, value);
        }

        string _textoLegenda;
        public string TextoLegenda
        {
            get => _textoLegenda;
            set => SetProperty(ref _textoLegenda, value);
        }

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

        string _dataSolicitacao;
        public string DataSolicitacao
        {
            get => _dataSolicitacao;
            set => SetProperty(ref _dataSolicitacao, value);
        }

        /// <summary>
        /// True when the service sent a non-empty payment status description.
        /// </summary>
        bool _flagStatusPayment;
        public bool FlagStatusPayment
        {
            get => _flagStatusPayment;
            set => SetProperty(ref _flagStatusPayment, value);
        }

        string _statusPaymentText;
        public string StatusPaymentText
        {
            get => _statusPaymentText;
            set => SetProperty(ref _statusPaymentText, value);
        }

        /// <summary>
        /// Each read of the property builds a new TDCommand around ExecutePagTesouro.
        /// </summary>
        public TDCommand PagTesouroCommand
        {
            get => new TDCommand(async () => await ExecutePagTesouro());
        }

        public TDCommand PaymentStatusInformationCommand
        {
            get => new TDCommand(async () => await ExecutePaymentStatusInformationAsync());
        }

        public ConsultaDetalheOperacaoViewModel(INavigationService navigationService,
                                                IPageDialogService pageDialogService,
                                                ITelemetria telemetria,
                                                IDadosSettings dadosSettings,
                                                IGetDetalheOperacaoUseCase getDetalheOperacaoUseCase,
                                                IPagTesouroRequestPaymentRequestUseCase pagTesouroRequestUseCase) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDetalheOperacaoUseCase = getDetalheOperacaoUseCase;
            _pagTesouroRequestUseCase = pagTesouroRequestUseCase;
            ListaTitulosDetalhesOperacao = new ObservableCollection<DadosNegociacaoTitulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A Back return, for example from the payment web view, keeps the detail already shown
            // and does not request it again.
            if (!parameters.GetNavigationMode().Equals(NavigationMode.New))
                return;

            // The operations list sends the type as an int, the investment flows as an
            // EnumTipoAgendamento; both convert to the same code.
            var tipoOperacao = Convert.ToInt32(parameters[ConstantesSistema.PARAM_DETALHE_OPERACAO_TIPO_OP]);
            var numeroProtocolo = Convert.ToInt32(parameters[ConstantesSistema.PARAM_DETALHE_OPERACAO_NUM_PROTOCOLO]);

            // Coming straight from an investment, the page tells the user the order was placed.
            OrigemPagina = parameters.ContainsKey(ConstantesSistema.PARAM_ORIGEM_NAVEGACAO) &&
                           "INVESTIMENTO".Equals(parameters[ConstantesSistema.PARAM_ORIGEM_NAVEGACAO]);
            // Any origin other than "INVESTIMENTO", or no origin at all, leaves the legend empty.
            TextoLegenda = OrigemPagina ? "Seu pedido de investimento foi registrado com sucesso!" : string.Empty;

            await CarregarDetalheOperacaoAsync(tipoOperacao, numeroProtocolo);
        }

        private async Task CarregarDetalheOperacaoAsync(int tipoOperacao, int numeroProtocolo)
        {
            await doAsync(async () =>
            {
                var response = await _getDetalheOperacaoUseCase.GetDetalheOperacao(tipoOperacao, numeroProtocolo);

                var operacao = response.Operacao;
                // A response without Operacao falls back to the protocol received in navigation,
                // so the page and the PIX request still have a number.
                numeroProtocoloOperacao = operacao?.NumeroProtocolo ?? numeroProtocolo;
                NumeroProtocolo = numeroProtocoloOperacao.ToString();
                NomeInstituicaoFinanceira = response.InstituicaoFinanceira?.Nome;
                DataSolicitacao = operacao?.DataRealizacaoFormatada;

                // Clearing before refilling keeps a second load from duplicating bonds, and a null
                // list from the service leaves the collection empty.
                ListaTitulosDetalhesOperacao.Clear();
                foreach (var titulo in response.ListaDadosNegociacaoTitulo ?? Enumerable.Empty<DadosNegociacaoTitulo>())
                    ListaTitulosDetalhesOperacao.Add(titulo);

                // Steps: 1 order placed, 2 in settlement (from the execution date), 3 settled (from
                // the settlement date), or cancelled in place of the last step.
                var cancelada = operacao?.Status?.IndexOf("cancel", StringComparison.OrdinalIgnoreCase) >= 0;
                PedidoEfetuado = "Pedido efetuado";
                LegendaUltimoStep = cancelada ? "Cancelado" : "Liquidado";
                StepCancelado = cancelada ? 3 : 0;
                // Worked case: not cancelled, DataRealizacao yesterday and DataLiquidacao tomorrow
                // gives 2. Both dates today or earlier gives 3. A cancelled operation or a missing
                // one always gives 1. Only the date parts are compared.
                if (cancelada || operacao == null || operacao.DataRealizacao.Date > DateTime.Today)
                    StepCompleto = 1;
                else if (operacao.DataLiquidacao.Date > DateTime.Today)
                    StepCompleto = 2;
                else
                    StepCompleto = 3;

                // With no PaymentInformation this is null, and the lifted comparison null != 5 is
                // true, so PIX can still be offered when the institution accepts it and the order
                // is not cancelled.
                var statusPagamento = response.PaymentInformation?.PaymentInformationStatus;
                FlagStatusPayment = !string.IsNullOrEmpty(statusPagamento?.PaymentInformationStatusDescription);
                StatusPaymentText = statusPagamento?.PaymentInformationStatusDescription;

                // PIX is offered where the institution takes PagTesouro and the order is not paid
                // yet.
                FlagPagTesouro = response.InstituicaoFinanceira?.IndPagTesouro == true &&
                                 !cancelada &&
                                 statusPagamento?.PaymentInformationStatusCode != CODIGO_STATUS_PAGO;
            });
        }

        private async Task ExecutePagTesouro()
        {
            await doAsync(async () =>
            {
                // Same return address and page as the operations list.
                var urlRetornoLogin = "dratadex://retornologinunico";
                // Uses the protocol from the last load, not the navigation parameter.
                var urlResponse = await _pagTesouroRequestUseCase.PagTesouroRequestPaymentRequest(numeroProtocoloOperacao, urlRetornoLogin);
                var parans = new NavigationParameters
                {
                    { ConstantesSistema.PARAM_URL_PAG_TESOURO, urlResponse }
                };

                // The page reads the URL under PARAM_URL_PAG_TESOURO.
                await _navigationService.NavigateAsync("WebViewPagTesouroPage", parans);
            });
        }

        private async Task ExecutePaymentStatusInformationAsync()
        {
            // Shows information only and changes no state.
            await _pageDialogService.DisplayAlertAsync("Status PagTesouro (PIX)",
                "Mostra a situação do pagamento deste pedido pelo PagTesouro. O investimento só é realizado depois que o pagamento for confirmado.",
                "OK");
        }
    }
}
