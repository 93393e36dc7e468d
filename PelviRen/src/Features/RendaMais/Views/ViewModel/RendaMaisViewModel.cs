/*
 * Drives the Renda+ goals page. On a fresh navigation it checks the session and fills the broker
 * picker with the logged-in user's institutions, sorted by name. It then loads the statement
 * report and the market state. A missing session, or a successful but empty report, sends the user
 * to the empty page instead. The full report is kept in a private list, and the bound list is
 * rebuilt from it whenever the broker choice changes, so filtering never calls the server.
 * Per-line commands open the details, the cart or the statement for the chosen goal.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// "Minha Aposentadoria": the investor's Renda+ goals, one line per bond and broker, with the
    /// market state. With no goals (or no session) the empty page takes over.
    /// </summary>
    public class RendaMaisViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Holds every goal from the last report that was loaded; FiltrarPorInstituicao rebuilds
        /// the bound list from it.
        /// </summary>
        private readonly List<ConsolidatedStatementReportItem> _listaCompletaTitulos = new List<ConsolidatedStatementReportItem>();

        /// <summary>
        /// Bound list of the visible goals; it is cleared and refilled rather than replaced, so
        /// bindings keep the same instance.
        /// </summary>
        public ObservableCollection<ConsolidatedStatementReportItem> ListaTitulosRendaMais { get; }
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; }

        private InstituicaoFinanceira _instituicaoFinanceiraSelectedItem;
        public InstituicaoFinanceira InstituicaoFinanceiraSelectedItem
        {
            get => _instituicaoFinanceiraSelectedItem;
            set => SetProperty(ref _instituicaoFinanceiraSelectedItem, value);
        }

        /// <summary>
        /// Read from the session on every access; no change notification is raised for it.
        /// </summary>
        public bool IsLogado => _dadosSessao.IsLogado();

        private string _textoInformacaoMercado;
        public string TextoInformacaoMercado
        {
            get => _textoInformacaoMercado;
            set => SetProperty(ref _textoInformacaoMercado, value);
        }

        private string _fonteIconeInformacaoMercado;
        public string FonteIconeInformacaoMercado
        {
            get => _fonteIconeInformacaoMercado;
            set => SetProperty(ref _fonteIconeInformacaoMercado, value);
        }

        private string _textoDataHoraAtualizacaoTabela;
        public string TextoDataHoraAtualizacaoTabela
        {
            get => _textoDataHoraAtualizacaoTabela;
            set => SetProperty(ref _textoDataHoraAtualizacaoTabela, value);
        }

        /// <summary>
        /// Bound to the picker's selection change. Setting InstituicaoFinanceiraSelectedItem does
        /// not refilter by itself, so this command has to fire after the new value is set.
        /// </summary>
        public TDCommand SelectedIndexChangedInstituicaoCommand => new TDCommand(FiltrarPorInstituicao);
        public TDCommand InvistaAgoraCommand => new TDCommand(async () => await _navigationService.NavigateAsync("RendaMaisSimularPage"));
        public TDCommand<ConsolidatedStatementReportItem> DetalhesCommand => new TDCommand<ConsolidatedStatementReportItem>(async item => await ExecuteDetalhesAsync(item));
        public TDCommand<ConsolidatedStatementReportItem> InvestirCommand => new TDCommand<ConsolidatedStatementReportItem>(async item => await ExecuteInvestirAsync(item));
        public TDCommand<ConsolidatedStatementReportItem> ExtratoCommand => new TDCommand<ConsolidatedStatementReportItem>(async item => await ExecuteExtratoAsync(item));

        private readonly IDadosSessao _dadosSessao;
        private readonly IGetExtratoRendaMaisUseCase _getExtratoRendaMaisUseCase;
        private readonly IGetTitulosRendaMaisUseCase _getTitulosRendaMaisUseCase;

        public RendaMaisViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IGetExtratoRendaMaisUseCase getExtratoRendaMaisUseCase,
            IGetTitulosRendaMaisUseCase getTitulosRendaMaisUseCase,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _getExtratoRendaMaisUseCase = getExtratoRendaMaisUseCase;
            _getTitulosRendaMaisUseCase = getTitulosRendaMaisUseCase;
            ListaTitulosRendaMais = new ObservableCollection<ConsolidatedStatementReportItem>();
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Going back to this page keeps the lists and the selection as they were; only a new
            // navigation reloads.
            if (parameters.GetNavigationMode() != NavigationMode.New)
                return;

            // Without a session, the absolute URI replaces the stack with the empty page and
            // nothing is loaded.
            if (!_dadosSessao.IsLogado())
            {
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisVazioPage");
                return;
            }

            // Cleared first so that a second new navigation does not duplicate brokers;
            // ObterUsuarioLogado is reached only after the IsLogado check above.
            ListaInstituicoesFinanceiras.Clear();
            foreach (InstituicaoFinanceira instituicao in _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.OrderBy(i => i.Nome))
            {
                ListaInstituicoesFinanceiras.Add(instituicao);
            }

            // A failed load has already shown its alert; only a successful empty report opens the
            // empty page.
            if (await CarregarTitulosAsync() && _listaCompletaTitulos.Count == 0)
            {
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/RendaMaisVazioPage");
            }
        }

        private async Task<bool> CarregarTitulosAsync()
        {
            // The flag becomes true only as the lambda's last step, so it stays false whenever the
            // lambda stops early, including when the report loaded but the market call failed.
            bool carregado = false;
            await doAsync(async () =>
            {
                var extrato = await _getExtratoRendaMaisUseCase.GetExtratoRendaMais();
                // Cleared before refilling so that a reload replaces the goals; a null item list
                // makes AddRange throw before the market call is made.
                _listaCompletaTitulos.Clear();
                _listaCompletaTitulos.AddRange(extrato.Data.ConsolidatedStatementReportItems);

                // Bonds open for investment are fetched only for their Mercado block; the bond
                // list itself is not used here.
                var titulos = await _getTitulosRendaMaisUseCase.GetTitulos(TipoTransacao.INVESTIR);
                SetarInformacoesMercado(titulos.Mercado);
                carregado = true;
            });

            // Runs once doAsync returns, whether or not carregado was set. The bound list then
            // matches _listaCompletaTitulos as it stands, which still holds the earlier goals if
            // the report call itself failed.
            FiltrarPorInstituicao();
            return carregado;
        }

        /// <summary>
        /// Keeps the goals of the chosen broker (all when none is chosen); the first line shows
        /// the broker's name.
        /// </summary>
        private void FiltrarPorInstituicao()
        {
            ListaTitulosRendaMais.Clear();
            // A null codigo means no broker is chosen, and every goal is kept. Otherwise Codigo is
            // compared as text with ParticipantCode. For example, with Codigo 386 selected, codigo
            // is "386": a goal whose ParticipantCode is "386" is kept, and goals with another code
            // or a null Participant are dropped.
            string codigo = InstituicaoFinanceiraSelectedItem?.Codigo.ToString();
            foreach (var item in _listaCompletaTitulos.Where(i => codigo == null || i.Participant?.ParticipantCode == codigo))
            {
                // Recomputed on each pass for the kept items, so it follows the filter: the first
                // kept goal gets true and the rest get false.
                item.IsPrimeiroTitulo = ListaTitulosRendaMais.Count == 0;
                ListaTitulosRendaMais.Add(item);
            }
        }

        private void SetarInformacoesMercado(Mercado mercado)
        {
            // Both texts come straight from the Mercado block; only the timestamp is reformatted.
            TextoDataHoraAtualizacaoTabela = UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra(mercado.DataHoraUltimaAtualizacaoCotacoes);
            TextoInformacaoMercado = mercado.DescricaoSituacao;

            // Situacao is an int, so each enum case is cast for the comparison; any value not
            // listed falls to the default icon text.
            switch (mercado.Situacao)
            {
                case (int)SituacaoMercado.APURACAO:
                    FonteIconeInformacaoMercado = "~";
                    break;
                case (int)SituacaoMercado.EMERGENCIA:
                    FonteIconeInformacaoMercado = "x";
                    break;
                case (int)SituacaoMercado.MAIS_DEMANDA:
                    FonteIconeInformacaoMercado = "|";
                    break;
                default:
                    FonteIconeInformacaoMercado = "^";
                    break;
            }
        }

        private async Task ExecuteDetalhesAsync(ConsolidatedStatementReportItem item)
        {
            // Details need only the bond code, because the details page loads everything else from
            // the server by that code.
            var parametros = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", item.TreasuryBondTrading.TreasuryBond.TreasuryBondCode }
            };
            await _navigationService.NavigateAsync("RendaMaisDetalhesPage", parametros);
        }

        private async Task ExecuteInvestirAsync(ConsolidatedStatementReportItem item)
        {
            // The cart reads the broker code as text, as the redemption cart does.
            var parametros = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", item.TreasuryBondTrading.TreasuryBond.TreasuryBondCode },
                { "paramCodInstituicaoRendaMaisInicial", item.Participant.ParticipantCode }
            };
            await _navigationService.NavigateAsync("RendaMaisCarrinhoPage", parametros);
        }

        private async Task ExecuteExtratoAsync(ConsolidatedStatementReportItem item)
        {
            // The whole item is passed as an object rather than as codes, because the statement
            // page formats its Values without calling the server.
            var parametros = new NavigationParameters
            {
                { "paramItemRendaMais", item }
            };
            await _navigationService.NavigateAsync("RendaMaisExtratoPage", parametros);
        }
    }
}
