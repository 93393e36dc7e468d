/*
 * Drives a cart screen for buying one bond now, scheduling monthly purchases of it, or both. On a
 * new arrival, OnNavigatedTo reads the bond code, broker code and starting amounts from navigation
 * parameters and picks the purchase type. AtualizaTitulo then loads the bond list from the
 * service, seeds the cart amounts and quantities, and applies the market status through
 * SetarInformacoesMercado. The bound commands step or recompute quantities in multiples of the
 * minimum investment and keep each amount string matched to its quantity. Typed amounts are stored
 * in the session, keyed by bond code, before leaving and read back on a Back return. Avancar
 * validates the broker, the scheduling permission and the amounts for the chosen type, then opens
 * the summary page, or the login page when no user is signed in.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// Prism's INavigatedAware supplies the two navigation callbacks below. The navigation service,
    /// dialog service, telemetry, doAsync and ObtemTelaLogin are used here but declared in
    /// TDBaseViewModel.
    /// </summary>
    public class RendaMaisCarrinhoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Brokers offered in the picker. The property is getter-only and assigned once in the
        /// constructor, so the view always binds to the same collection, which
        /// CarregarListaInstituicoesUsuarioSessao fills.
        /// </summary>
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; }
        public PelviRen.Models.InstituicaoFinanceira InstituicaoFinanceiraSelectedItem
        {
            get => _instituicaoFinanceiraSelectedItem;
            set
            {
                // Stores the value only when it is a different instance; assigning the same object
                // again raises no change.
                if (!ReferenceEquals(_instituicaoFinanceiraSelectedItem, value))
                {
                    SetProperty(ref _instituicaoFinanceiraSelectedItem, value);
                }
            }
        }
        /// <summary>
        /// The getter reads the session on every access, so the backing field only drives the
        /// change notification. Setting a value different from the last one raises PropertyChanged,
        /// which makes the view read the session again.
        /// </summary>
        public bool IsLogado
        {
            get => _dadosSessao.IsLogado();
            set => SetProperty(ref _isLogado, value);
        }
        public PelviRen.Models.TituloDisponivel TituloDisponivel
        {
            get => _tituloDisponivel;
            set => SetProperty(ref _tituloDisponivel, value);
        }

        public bool IsVisibleAgora
        {
            get => _isVisibleAgora;
            set => SetProperty(ref _isVisibleAgora, value);
        }

        public bool IsVisibleAgendar
        {
            get => _isVisibleAgendar;
            set => SetProperty(ref _isVisibleAgendar, value);
        }
        /// <summary>
        /// Holds a TipoCompra value as an int: AGORA, AGENDAR or AGORA_AGENDAR. It decides which
        /// panels show, which validations run and which summary parameters are sent.
        /// </summary>
        public int TipoInvestimento
        {
            get => _tipoInvestimento;
            set => SetProperty(ref _tipoInvestimento, value);
        }
        /// <summary>
        /// True whenever a scheduled part is shown; ExecuteAlterarVisualizacao sets it together
        /// with the panel visibility.
        /// </summary>
        public bool IndAgendar
        {
            get => _indAgendar;
            set => SetProperty(ref _indAgendar, value);
        }
        public bool EnabledAgora
        {
            get => _enabledAgora;
            set => SetProperty(ref _enabledAgora, value);
        }
        public bool EnabledAgendar
        {
            get => _enabledAgendar;
            set => SetProperty(ref _enabledAgendar, value);
        }
        public bool EnabledAgoraAgendar
        {
            get => _enabledAgoraAgendar;
            set => SetProperty(ref _enabledAgoraAgendar, value);
        }
        public bool IsVisibleDtAgendamentoUnico
        {
            get => _isVisibleDtAgendamentoUnico;
            set => SetProperty(ref _isVisibleDtAgendamentoUnico, value);
        }

        public bool IsVisibleStkAgendamentosMensais
        {
            get => _isVisibleStkAgendamentosMensais;
            set => SetProperty(ref _isVisibleStkAgendamentosMensais, value);
        }
        public string DataAgendamento
        {
            get => _dataAgendamento;
            set => SetProperty(ref _dataAgendamento, value);
        }
        /// <summary>
        /// Kept as the raw typed text; ValidarInformacoesAgendar checks it, and NavegarResumoAsync
        /// passes it on unchanged as a string.
        /// </summary>
        public string QuantidadeMesesAgendamentoMensal
        {
            get => _quantidadeMesesAgendamentoMensal;
            set => SetProperty(ref _quantidadeMesesAgendamentoMensal, value);
        }
        /// <summary>
        /// Initial value, shown until SetarInformacoesMercado replaces it with the market's status
        /// description.
        /// </summary>
        public string TextoInformacaoMercado { get; private set; } = "Teste";
        public string FonteIconeInformacaoMercado
        {
            get => _fonteIconeInformacaoMercado;
            set => SetProperty(ref _fonteIconeInformacaoMercado, value);
        }
        /// <summary>
        /// Starts as the device's local time at construction and is replaced by the service's last
        /// quote update time once the bond list loads.
        /// </summary>
        public string TextoDataHoraAtualizacaoTabela { get; private set; } = DateTime.Now.ToString("dd/MM/yyyy HH:mm");

        /// <summary>
        /// Starting amount from navigation. It becomes the immediate cart amount only when it is
        /// above the bond's minimum.
        /// </summary>
        public double ValorInvestimentoInicial
        {
            get => _valorInvestimentoInicial;
            set => SetProperty(ref _valorInvestimentoInicial, value);
        }
        /// <summary>
        /// Read from navigation but treated as a bond quantity, not money: AtualizaTitulo
        /// multiplies it by the unit price to get the scheduled amount.
        /// </summary>
        public double QtdInvestimentoMensal
        {
            get => _qtdInvestimentoMensal;
            set => SetProperty(ref _qtdInvestimentoMensal, value);
        }
        /// <summary>
        /// Broker code from navigation. An empty string turns off filtering, so every broker of the
        /// user is listed.
        /// </summary>
        public string CdInstituicaoFinanceira
        {
            get => _cdInstituicaoFinanceira;
            set => SetProperty(ref _cdInstituicaoFinanceira, value);
        }

        private PelviRen.Models.InstituicaoFinanceira _instituicaoFinanceiraSelectedItem;
        private bool _isLogado;
        private PelviRen.Models.TituloDisponivel _tituloDisponivel;
        private bool _isVisibleAgora;
        private bool _isVisibleAgendar;
        private int _tipoInvestimento;
        private bool _indAgendar;
        private bool _enabledAgora;
        private bool _enabledAgendar;
        private bool _enabledAgoraAgendar;
        private bool _isVisibleDtAgendamentoUnico;
        private bool _isVisibleStkAgendamentosMensais;
        private string _dataAgendamento;
        private string _quantidadeMesesAgendamentoMensal;
        private string _fonteIconeInformacaoMercado;
        private double _valorInvestimentoInicial;
        private double _qtdInvestimentoMensal;
        private string _cdInstituicaoFinanceira;

        /// <summary>
        /// Each of these getters builds a new TDCommand on every read. The wrapped methods read and
        /// change the Titulo inside TituloDisponivel, so they dereference it and depend on
        /// AtualizaTitulo having set it.
        /// </summary>
        public TDCommand AlterarVisualizacaoCommand => new TDCommand(() => { ExecuteAlterarVisualizacao(); });
        public TDCommand DiminuirQuantidadeAgoraCommand => new TDCommand(() => { ExecuteDiminuirQuantidadeAgora(); });
        public TDCommand AumentarQuantidadeAgoraCommand => new TDCommand(() => { ExecuteAumentarQuantidadeAgora(); });
        public TDCommand DiminuirQuantidadeAgendamentoCommand => new TDCommand(() => { ExecuteDiminuirQuantidadeAgendamento(); });
        public TDCommand AumentarQuantidadeAgendamentoCommand => new TDCommand(() => { ExecuteAumentarQuantidadeAgendamento(); });
        public TDCommand AtualizaQuantidadeAgoraCommand => new TDCommand(() => { ExecuteAtualizaQuantidadeAgora(); });
        public TDCommand AtualizaQuantidadeAgendamentoCommand => new TDCommand(() => { ExecuteAtualizaQuantidadeAgendamento(); });
        public TDCommand DetalhesCommand => new TDCommand(async () => await ExecuteDetalhes());
        public TDCommand AvancarCommand => new TDCommand(async () => await ExecuteAvancarAsync());
        private readonly IDadosSessao _dadosSessao;
        private readonly IGetTitulosRendaMaisUseCase _getTitulosRendaMaisUseCase;
        private readonly IConsultarOperacoesUseCase _consultarOperacoesUseCase;
        private readonly IGetDetalheOperacaoUseCase _getDetalheOperacaoUseCase;
        private readonly ICalcularTaxasUseCase _calcularTaxasUseCase;

        /// <summary>
        /// Keeps the use cases for the bond list, operation lookup, operation detail and fee
        /// calculation, and hands the shared services to the base class.
        /// </summary>
        public RendaMaisCarrinhoViewModel(INavigationService navigationService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, IPageDialogService pageDialogService,
            IConsultarOperacoesUseCase consultarOperacoesUseCase, IGetDetalheOperacaoUseCase getDetalheOperacaoUseCase, ICalcularTaxasUseCase calcularTaxasUseCase, IGetTitulosRendaMaisUseCase getTitulosRendaMaisUseCase, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _getTitulosRendaMaisUseCase = getTitulosRendaMaisUseCase;
            _consultarOperacoesUseCase = consultarOperacoesUseCase;
            _getDetalheOperacaoUseCase = getDetalheOperacaoUseCase;
            _calcularTaxasUseCase = calcularTaxasUseCase;
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();

            // The starting layout matches an immediate-only purchase with every purchase option
            // enabled; loading the bond and the market status adjust it later.
            IsVisibleDtAgendamentoUnico = false;
            IsVisibleStkAgendamentosMensais = false;
            IndAgendar = false;
            IsVisibleAgora = true;
            IsVisibleAgendar = false;
            EnabledAgendar = true;
            EnabledAgora = true;
            EnabledAgoraAgendar = true;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Saves only when leaving by Back; forward navigation is saved by Avancar and Detalhes.
            if (parameters.GetNavigationMode() == NavigationMode.Back && TituloDisponivel != null)
            {
                SalvaTituloEValorParaInvestirNaSessao();
            }
        }

        /// <summary>
        /// Declared async void because it is a navigation callback. Any exception while loading is
        /// caught here, only its message is logged, and the screen keeps whatever state it had
        /// reached.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // A new navigation builds the cart from parameters. Order matters: the broker code
                // must be set before the list is filtered, and both amounts must be set before
                // AtualizaTitulo reads them.
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    if (parameters.ContainsKey("paramCodInstituicaoRendaMaisInicial"))
                    {
                        CdInstituicaoFinanceira = (string)parameters["paramCodInstituicaoRendaMaisInicial"];
                    }
                    else
                    {
                        CdInstituicaoFinanceira = "";
                    }
                    CarregarListaInstituicoesUsuarioSessao();

                    // Both amounts are reset first, so a missing parameter leaves zero. Parameters
                    // that are present are cast directly and must arrive as doubles.
                    ValorInvestimentoInicial = 0;
                    QtdInvestimentoMensal = 0;
                    if (parameters.ContainsKey("paramValInvestimentoInicial"))
                    {
                        ValorInvestimentoInicial = (double)parameters["paramValInvestimentoInicial"];
                    }

                    if (parameters.ContainsKey("paramQtdInvestimentoMensal"))
                    {
                        QtdInvestimentoMensal = (double)parameters["paramQtdInvestimentoMensal"];
                    }


                    // Picks the purchase type. Any starting amount above zero means buy now and
                    // schedule. With no starting amount, a monthly quantity above zero means
                    // schedule only; otherwise it is buy now only. Example: starting 0 and monthly
                    // 2 give AGENDAR; starting 500 gives AGORA_AGENDAR whatever the monthly value.
                    if (ValorInvestimentoInicial > 0)
                    {
                        TipoInvestimento = (int)TipoCompra.AGORA_AGENDAR;
                    }
                    else if (QtdInvestimentoMensal <= 0)
                    {
                        TipoInvestimento = (int)TipoCompra.AGORA;
                    }
                    else
                    {
                        TipoInvestimento = (int)TipoCompra.AGENDAR;
                    }

                    // The bond code parameter is required on this path and is cast to int.
                    await AtualizaTitulo((int)parameters["paramCodTituloRendaMaisInicial"]);
                }
                else if (parameters.GetNavigationMode() == NavigationMode.Back)
                {
                    // On return, the typed amounts are restored from the session instead of
                    // reloading the bond from the service. A return from login also brings the
                    // user's brokers and shows their picker.
                    BuscaValoresParaInvestirNaSessao();
                    CarregarListaInstituicoesUsuarioSessao();
                    IsLogado = _dadosSessao.IsLogado();
                }
            }
            catch (Exception e)
            {
                _telemetria.LogarErro(e.Message);
            }
        }

        /// <summary>
        /// Fetches the investable bonds, keeps the one whose code matches, and seeds both cart
        /// parts. If no code matches, TituloDisponivel keeps its previous value and only the market
        /// data is applied.
        /// </summary>
        private async Task AtualizaTitulo(int codTitulo)
        {
            await doAsync(async () =>
            {
                TreasuryBondsInfoResponse response = await _getTitulosRendaMaisUseCase.GetTitulos(TipoTransacao.INVESTIR);

                foreach (TituloDisponivel t in response.ListaTitulosDisponiveis)
                {
                    if (t.Titulo.Codigo == codTitulo)
                    {
                        TituloDisponivel = t;

                        // The immediate amount is the starting amount when it exceeds the minimum,
                        // otherwise the minimum itself. ExecuteAtualizaQuantidadeAgora then
                        // derives the quantity and may rewrite the text. Example: minimum 30.00,
                        // price 3000.00 and starting 1000 give quantity 0.33 and amount 990.00.
                        if (ValorInvestimentoInicial > t.Titulo.ValorMinimoInvestir)
                        {
                            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho =
                                UtilFormatacao.FormataNumeroSemMoeda(ValorInvestimentoInicial);

                            ExecuteAtualizaQuantidadeAgora();
                        }
                        else
                        {
                            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho =
                                UtilFormatacao.FormataNumeroSemMoeda(t.Titulo.ValorMinimoInvestir);

                            ExecuteAtualizaQuantidadeAgora();
                        }

                        // A monthly quantity sets the scheduled quantity directly, and its amount
                        // is price times quantity rounded to cents. Example: price 3000.00 and
                        // quantity 2 give 6000.00.
                        if (QtdInvestimentoMensal > 0)
                        {
                            TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar = QtdInvestimentoMensal;
                            double valor = Math.Round(TituloDisponivel.Titulo.ValorTitulo * TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2, MidpointRounding.AwayFromZero);
                            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = valor.ToString("N2");

                            IsVisibleAgendar = true;
                        }
                        else
                        {
                            var valorMinimoInvestir = t.Titulo.ValorMinimoInvestir;
                            // With no monthly quantity, one minimum step (minimum divided by
                            // price) is added to the scheduled quantity already on the bond, and
                            // the amount shown is the minimum. Example: minimum 30.00, price
                            // 3000.00 and a starting quantity of 0 give 0.01.
                            TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar += TituloDisponivel.Titulo.ValorMinimoInvestir / TituloDisponivel.Titulo.ValorTitulo;
                            TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar = Math.Round(TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2, MidpointRounding.AwayFromZero);
                            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = valorMinimoInvestir.ToString("N2");

                            IsVisibleAgendar = true;
                        }
                        // Stops at the first bond with the code, so any later entries with the
                        // same code are ignored.
                        break;
                    }
                }

                // Market status is applied after the loop whether or not a bond matched, and it
                // can override the TipoInvestimento chosen in OnNavigatedTo.
                SetarInformacoesMercado(response.Mercado);
            });
        }

        /// <summary>
        /// Copies the market's update time and status text, then picks an icon glyph for each
        /// status. The switch compares mercado.Situacao against SituacaoMercado values cast to int.
        /// </summary>
        private void SetarInformacoesMercado(Mercado mercado)
        {
            TextoDataHoraAtualizacaoTabela =
                $"{UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra(mercado.DataHoraUltimaAtualizacaoCotacoes)}";

            TextoInformacaoMercado = mercado.DescricaoSituacao;
            RaisePropertyChanged(nameof(TextoDataHoraAtualizacaoTabela));
            RaisePropertyChanged(nameof(TextoInformacaoMercado));

            switch (mercado.Situacao)
            {
                case (int)SituacaoMercado.APURACAO:
                    FonteIconeInformacaoMercado = "~";
                    break;
                case (int)SituacaoMercado.INDISPONIVEL:
                    FonteIconeInformacaoMercado = "^";
                    break;
                // This status disables the immediate and combined options and forces the type to
                // schedule only, replacing what OnNavigatedTo chose.
                case (int)SituacaoMercado.EMERGENCIA:
                    EnabledAgora = false;
                    EnabledAgoraAgendar = false;

                    TipoInvestimento = (int)TipoCompra.AGENDAR;

                    FonteIconeInformacaoMercado = "x";
                    break;
                case (int)SituacaoMercado.MAIS_DEMANDA:
                    FonteIconeInformacaoMercado = "|";
                    break;
                default:
                    FonteIconeInformacaoMercado = "^";
                    break;
            }

            // This check runs after the switch, so a lost connection replaces the status text and
            // icon for any market status. An emergency lockout set above stays in effect.
            if (!UtilConexao.ConexaoInternetAtiva())
            {
                TextoInformacaoMercado = "Sem conexão";
                FonteIconeInformacaoMercado = "`";
            }

            // Both texts are plain properties, so the screen is told they changed.
            RaisePropertyChanged(nameof(TextoInformacaoMercado));
            RaisePropertyChanged(nameof(TextoDataHoraAtualizacaoTabela));
        }

        /// <summary>
        /// Fills the picker from the logged-in user's brokers, sorted by name. Unless
        /// CdInstituicaoFinanceira is empty, only the broker whose code matches it is kept.
        /// </summary>
        private void CarregarListaInstituicoesUsuarioSessao()
        {
            // Runs only while the list is empty, so the extra call on each Back return adds no
            // duplicates. It also needs a logged-in user whose broker list is not null.
            if (_dadosSessao.IsLogado() && _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira != null && ListaInstituicoesFinanceiras.Count == 0)
            {
                ListaInstituicoesFinanceiras.Clear();
                foreach (InstituicaoFinanceira eci in _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.OrderBy(eci => eci.Nome).ToList())
                {
                    // Codes are compared as text against eci.Codigo.ToString(), so the navigation
                    // value must use that same form to match.
                    if (CdInstituicaoFinanceira == "")
                    {
                        ListaInstituicoesFinanceiras.Add(eci);
                    }
                    else if (CdInstituicaoFinanceira == eci.Codigo.ToString())
                    {
                        ListaInstituicoesFinanceiras.Add(eci);
                    }
                }

                // With exactly one broker, as when a code was given and matched, that broker is
                // preselected. With several, the user must choose, and ValidaInformacoesAsync
                // rejects an empty choice for a logged-in user.
                if (ListaInstituicoesFinanceiras.Count == 1)
                {
                    InstituicaoFinanceiraSelectedItem = ListaInstituicoesFinanceiras[0];
                }
            }
        }
        /// <summary>
        /// Opens the detail page for the current bond, passing its code; TituloDisponivel must
        /// already be loaded.
        /// </summary>
        public async Task ExecuteDetalhes()
        {
            INavigationParameters parametros = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", TituloDisponivel.Titulo.Codigo }
            };
            // Like Avancar, the amounts are stored before leaving, as the return restores them.
            SalvaTituloEValorParaInvestirNaSessao();
            await _navigationService.NavigateAsync("RendaMaisDetalhesPage", parametros);
        }
        /// <summary>
        /// Maps TipoInvestimento to the panels. AGORA shows only the immediate part, AGENDAR only
        /// the scheduled part, and any other value shows both.
        /// </summary>
        private void ExecuteAlterarVisualizacao()
        {
            if (TipoInvestimento == (int)TipoCompra.AGORA)
            {
                IsVisibleAgora = true;
                IsVisibleAgendar = false;
                IndAgendar = false;
            }
            else if (TipoInvestimento == (int)TipoCompra.AGENDAR)
            {
                IsVisibleAgora = false;
                IsVisibleAgendar = true;
                IndAgendar = true;
            }
            else
            {
                IsVisibleAgora = true;
                IsVisibleAgendar = true;
                IndAgendar = true;
            }
        }
        /// <summary>
        /// Checks that the chosen broker allows scheduled investments. Immediate-only purchases,
        /// logged-out users and an empty broker choice return true without any lookup.
        /// </summary>
        private async Task<bool> PossuiPermissaoAgendamentoAsync()
        {
            if (_dadosSessao.IsLogado() && InstituicaoFinanceiraSelectedItem != null && TipoInvestimento != (int)TipoCompra.AGORA)
            {
                // The broker is looked up by code in the session user's list, so the scheduling
                // flag comes from the session copy rather than the picker object.
                InstituicaoFinanceira instituicaoFinanceiraSelecionada =
                    _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo);
                // When the broker refuses scheduling, an alert is shown, the single-date and
                // monthly panels are hidden, and false stops the caller.
                if (instituicaoFinanceiraSelecionada != null && !instituicaoFinanceiraSelecionada.DadosOperacaoInstituicao.HabilitadoAgendamentoInvestimento)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "A instituição financeira selecionada não permite o agendamento para investimento.", "OK");
                    IsVisibleDtAgendamentoUnico = false;
                    IsVisibleStkAgendamentosMensais = false;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Lowers the immediate quantity by one minimum step and reprices it. The guard only
        /// requires the quantity to be above zero before the step.
        /// </summary>
        private void ExecuteDiminuirQuantidadeAgora()
        {
            if (TituloDisponivel.Titulo.QtdDoTituloAInvestir > 0)
            {
                // The step is the minimum divided by the price, and the new quantity is rounded to
                // two decimals. Example: minimum 30.00, price 3000.00 and quantity 0.05 give 0.04
                // and amount 120.00.
                TituloDisponivel.Titulo.QtdDoTituloAInvestir -= TituloDisponivel.Titulo.ValorMinimoInvestir / TituloDisponivel.Titulo.ValorTitulo;
                TituloDisponivel.Titulo.QtdDoTituloAInvestir = Math.Round(TituloDisponivel.Titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);

                var valor = Math.Round(TituloDisponivel.Titulo.ValorTitulo * TituloDisponivel.Titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);

                TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
            }
        }

        /// <summary>
        /// Adds one minimum step to the immediate quantity, with no upper limit, then sets the
        /// amount to price times quantity rounded to cents. Example: at price 3000.00, 0.33 becomes
        /// 0.34 and the amount 1020.00.
        /// </summary>
        private void ExecuteAumentarQuantidadeAgora()
        {
            TituloDisponivel.Titulo.QtdDoTituloAInvestir += TituloDisponivel.Titulo.ValorMinimoInvestir / TituloDisponivel.Titulo.ValorTitulo;
            TituloDisponivel.Titulo.QtdDoTituloAInvestir = Math.Round(TituloDisponivel.Titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);

            var valor = Math.Round(TituloDisponivel.Titulo.ValorTitulo * TituloDisponivel.Titulo.QtdDoTituloAInvestir, 2,
                MidpointRounding.AwayFromZero);

            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
        }
        /// <summary>
        /// Same stepping as the immediate decrease, applied to the scheduled quantity and amount.
        /// </summary>
        private void ExecuteDiminuirQuantidadeAgendamento()
        {
            if (TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar > 0)
            {
                TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar -= TituloDisponivel.Titulo.ValorMinimoInvestir / TituloDisponivel.Titulo.ValorTitulo;
                TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar = Math.Round(TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2, MidpointRounding.AwayFromZero);

                var valor = Math.Round(TituloDisponivel.Titulo.ValorTitulo * TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2, MidpointRounding.AwayFromZero);

                TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = valor.ToString("N2");
            }
        }

        /// <summary>
        /// Same stepping as the immediate increase, applied to the scheduled quantity and amount.
        /// </summary>
        private void ExecuteAumentarQuantidadeAgendamento()
        {
            TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar += TituloDisponivel.Titulo.ValorMinimoInvestir / TituloDisponivel.Titulo.ValorTitulo;
            TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar = Math.Round(TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2, MidpointRounding.AwayFromZero);

            var valor = Math.Round(TituloDisponivel.Titulo.ValorTitulo * TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar, 2,
                MidpointRounding.AwayFromZero);

            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = valor.ToString("N2");
        }
        /// <summary>
        /// Recomputes the immediate quantity from the typed amount. Empty text is ignored, and an
        /// amount below the minimum leaves both the text and the quantity unchanged.
        /// </summary>
        private void ExecuteAtualizaQuantidadeAgora()
        {
            if (string.IsNullOrWhiteSpace(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho))
            {
                return;
            }

            if (UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho) >= TituloDisponivel.Titulo.ValorMinimoInvestir)
            {
                // The quantity is amount over price, rounded to two decimals, and the amount is
                // then snapped to that quantity's value. Example: typing 1000 at price 3000.00
                // gives 0.33, and the text becomes 990.00.
                double qtd = UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho) / TituloDisponivel.Titulo.ValorTitulo;
                qtd = Math.Round(qtd, 2, MidpointRounding.AwayFromZero);

                double valor = TituloDisponivel.Titulo.ValorTitulo * qtd;
                // The text is assigned only when the formatted value differs, so an amount that
                // already matches is left untouched.
                if (TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho != valor.ToString("N2"))
                {
                    TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
                }

                TituloDisponivel.Titulo.QtdDoTituloAInvestir = qtd;
            }
        }
        /// <summary>
        /// Same rule as ExecuteAtualizaQuantidadeAgora, applied to the scheduled amount and
        /// quantity.
        /// </summary>
        private void ExecuteAtualizaQuantidadeAgendamento()
        {
            if (string.IsNullOrWhiteSpace(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar))
            {
                return;
            }

            if (UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar) >=
                TituloDisponivel.Titulo.ValorMinimoInvestir)
            {
                double qtd = UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar) /
                             TituloDisponivel.Titulo.ValorTitulo;
                qtd = Math.Round(qtd, 2, MidpointRounding.AwayFromZero);

                double valor = TituloDisponivel.Titulo.ValorTitulo * qtd;
                if (TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar != valor.ToString("N2"))
                {
                    TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = valor.ToString("N2");
                }

                TituloDisponivel.Titulo.QtdDoTituloAInvestirAgendar = qtd;
            }
        }

        /// <summary>
        /// Stores both cart amounts in the session, keyed by bond code. The scheduled amount uses
        /// the code with an underscore appended, so the two values of one bond do not collide.
        /// </summary>
        private void SalvaTituloEValorParaInvestirNaSessao()
        {
            _dadosSessao.AtualizarTituloEValorParaInvestir(TituloDisponivel.Titulo.Codigo, TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho);

            _dadosSessao.AtualizarTituloEValorParaAgendar(TituloDisponivel.Titulo.Codigo + "_", TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar);
        }

        /// <summary>
        /// Reads back with the same two keys that SalvaTituloEValorParaInvestirNaSessao writes, so
        /// the two methods must stay in step. Only the amount strings are restored, not the
        /// quantities.
        /// </summary>
        private void BuscaValoresParaInvestirNaSessao()
        {
            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho = _dadosSessao.ObterValorInvestirParaTitulo(TituloDisponivel.Titulo.Codigo);

            TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar = _dadosSessao.ObterValorAgendarParaTitulo(TituloDisponivel.Titulo.Codigo + "_");
        }

        /// <summary>
        /// Checks the immediate part in order: the amount is present and not the literal "0,00"; it
        /// is at least the minimum when a minimum is set; and, for immediate-only purchases, it is
        /// not a same-day repeat.
        /// </summary>
        private async Task<bool> ValidarInformacoesAgora()
        {
            if (string.IsNullOrEmpty(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho) || TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho.Equals("0,00"))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher todos os campos de Valor para investir.", "OK");
                return false;
            }

            // A minimum of zero or less skips the lower-bound check.
            if (TituloDisponivel.Titulo.ValorMinimoInvestir > 0
                && UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho) < TituloDisponivel.Titulo.ValorMinimoInvestir)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Existem campos com Valor para investir menores que o Investimento Mínimo.", "OK");
                return false;
            }

            // The repeat check runs only for AGORA; combined purchases skip it.
            if (TipoInvestimento == (int)TipoCompra.AGORA)
            {
                if (await ValidaInvestimentoDuplicado())
                {
                    // Returns the user's answer: choosing Sim lets the purchase go ahead, and Não
                    // stops it.
                    return await _pageDialogService.DisplayAlertAsync("DrataDex", "Parece que hoje você já realizou um pedido de investimento igual a esse. Tem certeza que deseja prosseguir?", "Sim", "Não");
                }
            }

            return true;
        }
        /// <summary>
        /// Checks the scheduled part: an optional date, the amount against the minimum, and, for
        /// any type other than AGORA, a whole month count above zero.
        /// </summary>
        private async Task<bool> ValidarInformacoesAgendar()
        {
            DateTime.TryParseExact(DataAgendamento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out DateTime dtAgendamento);
            // An empty date passes; only non-empty text is checked with UtilData.IsDate.
            if (!string.IsNullOrEmpty(DataAgendamento) && !UtilData.IsDate(DataAgendamento))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A data do agendamento não é uma data válida.", "OK");
                return false;
            }

            if (string.IsNullOrEmpty(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar) || TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar.Equals("0,00"))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher todos os campos de Valor para investir.", "OK");
                return false;
            }

            if (TituloDisponivel.Titulo.ValorMinimoInvestir > 0
            && UtilFormatacao.StringDecimalToDouble(TituloDisponivel.Titulo.ValorOperacaoInformadoCarrinhoAgendar) < TituloDisponivel.Titulo.ValorMinimoInvestir)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Existem campos com Valor para investir menores que o Investimento Mínimo.", "OK");
                return false;
            }

            if (TipoInvestimento != (int)TipoCompra.AGORA)
            {
                // Rejects decimal separators before conversion with a specific message; other
                // non-digit text fails the parse below.
                if (!string.IsNullOrEmpty(QuantidadeMesesAgendamentoMensal) && (QuantidadeMesesAgendamentoMensal.Contains(",") || QuantidadeMesesAgendamentoMensal.Contains(".")))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor informar somente números no campo Quantidade de meses.", "OK");
                    return false;
                }

                // Examples: "1,5" gets the message above; "abc", "0" or an empty field get this
                // one; "12" passes.
                if (string.IsNullOrEmpty(QuantidadeMesesAgendamentoMensal) || !int.TryParse(QuantidadeMesesAgendamentoMensal, out int qtdMeses) || qtdMeses <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex",
                        "Quantidade de meses é obrigatório e deve ser maior que 0.", "OK");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Runs the checks in order and stops at the first failure, so only one alert shows. The
        /// order is: a broker chosen when logged in, the scheduling permission, then the amount
        /// checks for the purchase type.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            if (InstituicaoFinanceiraSelectedItem == null && _dadosSessao.IsLogado())
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "É obrigatória a seleção de uma instituição financeira.", "OK");
                return false;
            }

            if (!await PossuiPermissaoAgendamentoAsync())
            {
                return false;
            }

            switch (TipoInvestimento)
            {
                case (int)TipoCompra.AGORA:
                    {
                        if (!await ValidarInformacoesAgora())
                        {
                            return false;
                        }
                        break;
                    }
                case (int)TipoCompra.AGENDAR:
                    {
                        if (!await ValidarInformacoesAgendar())
                        {
                            return false;
                        }
                        break;
                    }
                case (int)TipoCompra.AGORA_AGENDAR:
                    {
                        // The scheduled part is validated first; if it fails,
                        // ValidarInformacoesAgora is not run.
                        if (!await ValidarInformacoesAgendar() || !await ValidarInformacoesAgora())
                        {
                            return false;
                        }
                        break;
                    }
            }

            return true;
        }
        /// <summary>
        /// Returns true when the user's most recent investment was placed today and matches this
        /// cart, meaning it has one line for the same bond with the same immediate quantity.
        /// </summary>
        private async Task<bool> ValidaInvestimentoDuplicado()
        {
            OperationDetailResponse responseDetail = new OperationDetailResponse();
            int count = 0;
            await doAsync(async () =>
            {
                // Only the first operation in the response is used, and its detail is fetched by
                // its protocol number.
                var response = await _consultarOperacoesUseCase.ConsultarOperacoes(new FiltroConsulta
                {
                    TipoOperacao = ((int)Enums.EnumTipoOperacao.INVESTIMENTO).ToString()
                }, 1, 1);
                if (response != null && response.ListaOperacoes.Count() > 0)
                {
                    responseDetail = await _getDetalheOperacaoUseCase.GetDetalheOperacao((int)Enums.EnumTipoOperacao.INVESTIMENTO, response.ListaOperacoes[0].NumeroProtocolo);
                }
            });

            // If no operation was found, or the operation's date differs from the device's current
            // date, there is no repeat.
            if (responseDetail.Operacao == null || responseDetail.Operacao.DataRealizacao.Date != DateTime.Now.Date)
            {
                return false;
            }

            // The loop stops at the first matching line, so count is 0 or 1. The result is
            // therefore true only for an order with a single matching line; an order with two
            // lines never counts as a repeat.
            foreach (DadosNegociacaoTitulo DNT in responseDetail.ListaDadosNegociacaoTitulo)
            {
                if (DNT.Titulo.Codigo == TituloDisponivel.Titulo.Codigo &&
                    DNT.Quantidade == TituloDisponivel.Titulo.QtdDoTituloAInvestir)
                {
                    count++;
                    break;
                }
            }
            return (count == responseDetail.ListaDadosNegociacaoTitulo.Count());
        }
        /// <summary>
        /// Validates, saves the cart to the session, then opens the summary for a logged-in user or
        /// the login page otherwise.
        /// </summary>
        private async Task ExecuteAvancarAsync()
        {
            if (!await ValidaInformacoesAsync()) { return; }

            SalvaTituloEValorParaInvestirNaSessao();

            if (_dadosSessao.IsLogado())
            {
                await NavegarResumoAsync();
            }
            else
            {
                // Passes this cart's page name under paramTelaDestinoAposLogin to the login flow.
                NavigationParameters parametros = new NavigationParameters
                {
                    {"paramTelaDestinoAposLogin","RendaMaisCarrinhoPage"}
                };

                await _navigationService.NavigateAsync(ObtemTelaLogin(), parametros);
            }
        }

        /// <summary>
        /// Builds the summary parameters. The bond, broker and type are always sent; the fee
        /// calculation is sent only with an immediate part, and the schedule date and month count
        /// only with a scheduled part.
        /// </summary>
        private async Task NavegarResumoAsync()
        {
            await doAsync(async () =>
            {
                INavigationParameters parametros = new NavigationParameters();
                // An empty or unparsable date leaves dtAgendamento at default(DateTime), and that
                // value is what gets passed on.
                DateTime.TryParseExact(DataAgendamento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out DateTime dtAgendamento);

                parametros.Add("paramListaTitulosCarrinho", TituloDisponivel.Titulo);
                parametros.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                parametros.Add("tipoInvestimento", TipoInvestimento);

                if (TipoInvestimento == (int)TipoCompra.AGORA || TipoInvestimento == (int)TipoCompra.AGORA_AGENDAR)
                {
                    // Fees are calculated for the selected broker, so
                    // InstituicaoFinanceiraSelectedItem must be set. Validation requires a broker
                    // for logged-in users, and this path runs only for them.
                    OperationValueAndTaxCalculationResponse operation = await _calcularTaxasUseCase.CalcularTaxas((int)Enums.EnumTipoOperacao.INVESTIMENTO, InstituicaoFinanceiraSelectedItem.Codigo, new List<Titulo> { TituloDisponivel.Titulo });
                    parametros.Add("operationValueAndTaxCalculationResponse", operation);
                }

                if (TipoInvestimento == (int)TipoCompra.AGENDAR || TipoInvestimento == (int)TipoCompra.AGORA_AGENDAR)
                {
                    parametros.Add("agendamentoMensalDtPrimAplic", dtAgendamento);
                    parametros.Add("agendamentoMensalQtdMeses", QuantidadeMesesAgendamentoMensal);
                }

                // If the fee call throws, the lambda stops before this navigation, so the summary
                // does not open.
                await _navigationService.NavigateAsync("RendaMaisResumoPage", parametros);
            });
        }
    }
}
