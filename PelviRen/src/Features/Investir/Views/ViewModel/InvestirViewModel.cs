/*
 * Lists the bonds open for investment, lets the user filter them by indexer type, toggle them in a
 * persisted cart, read their descriptions and open the simulation detail for bonds the simulator
 * also offers. Each load in AtualizarListaTitulosAsync clears the bound list, fills it from the
 * services when online or from DadosSettings caches when offline, then reconciles the cart. The
 * cart is a list of bond codes in DadosSettings, with typed amounts kept in the session. Opening a
 * simulation swaps a bond's Codigo, and _restaurarCodigoTitulo undoes that swap when this page is
 * shown again.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Investir.Views.Page;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// InvestirViewModel.
    /// </summary>
    public class InvestirViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Cart size as read back from DadosSettings at the end of every cart sync;
        /// ExecuteAvancarAsync uses it to decide whether to move on.
        /// </summary>
        private int _quantidadeItensCarrinho;
        private bool _temItensNoCarrinho;
        private bool _isLogado;
        private bool _hasInfos;
        private int _cdTipoTituloSelecionalAtual;
        private string _textoDataHoraAtualizacaoTabela;
        private string _fonteIconeInformacaoMercado;
        private string _textoInformacaoMercado;
        private readonly IGetTitulosInvestirUseCase _getTitulosInvestirUseCase;
        private readonly IGetTitulosSimuladorUseCase _getTitulosSimuladorUseCase;
        private readonly IDadosSessao _dadosSessao;
        /// <summary>
        /// Undo action for the code swap made in ExecuteVerDetalhesSimularAsync, which writes the
        /// bond's original Codigo back. It is null when no swap is pending, and at most one is
        /// pending because each new swap runs the previous undo first.
        /// </summary>
        private Action _restaurarCodigoTitulo;

        /// <summary>
        /// Lista de títulos para investir.
        /// </summary>
        public ObservableCollection<Titulo> ListaTitulosInvestir { get; }
        
        /// <summary>
        /// Lista de títulos disponíveis na tabela.
        /// </summary>
        public List<Titulo> ListaTitulosInvestirDisponiveis;
        
        /// <summary>
        /// Estado dos itens do carrinho.
        /// </summary>
        public int QuantidadeItensCarrinho
        {
            get { return _quantidadeItensCarrinho; }
            set
            {
                SetProperty(ref _quantidadeItensCarrinho, value);
            }
        }

        public bool TemItensNoCarrinho
        {
            get { return _temItensNoCarrinho; }
            set
            {
                SetProperty(ref _temItensNoCarrinho, value);
            }
        }

        /// <summary>
        /// Obter a variável de usuário logado.
        /// </summary>
        public bool IsLogado
        {
            // Read from the session on each access, so SetarInformacoesTitulos uses the login
            // state at the moment the titles are loaded.
            get
            {
                // Apenas para exibir ou não campos de aplicação/resgate
                return _dadosSessao.IsLogado();
            }
            set
            {
                SetProperty(ref _isLogado, value);
            }
        }
        
        public bool HasInfos
        {
            get { return _hasInfos; }
            set
            {
                SetProperty(ref _hasInfos, value);
            }
        }
        public int CdTipoTituloSelecionadoAtual
        {
            get { return _cdTipoTituloSelecionalAtual; }
            set
            {
                SetProperty(ref _cdTipoTituloSelecionalAtual, value);
            }
        }

        /// <summary>
        /// Data/hora da última atualização da tabela.
        /// </summary>
        public string TextoDataHoraAtualizacaoTabela
        {
            get { return _textoDataHoraAtualizacaoTabela; }
            set
            {
                SetProperty(ref _textoDataHoraAtualizacaoTabela, value);
            }
        }
        /// <summary>
        /// Ícone que indica o status de mercado.
        /// </summary>
        public string FonteIconeInformacaoMercado
        {
            get { return _fonteIconeInformacaoMercado; }
            set
            {
                SetProperty(ref _fonteIconeInformacaoMercado, value);
            }
        }
        /// <summary>
        /// Informação sobre o status do mercado.
        /// </summary>
        public string TextoInformacaoMercado
        {
            get { return _textoInformacaoMercado; }
            set
            {
                SetProperty(ref _textoInformacaoMercado, value);
            }
        }

        /// <summary>
        /// Inicializar o comando do filtrar tipo do título pelo códigoo.
        /// </summary>
        public TDCommand<int?> FiltrarTipoTituloCommand
        {
            // The filter value arrives as int?, and ExecuteFiltrarTipoTituloAsync reads .Value, so
            // a null argument throws InvalidOperationException there.
            get => new TDCommand<int?>(async (int? cdTipoTitulo) => await ExecuteFiltrarTipoTituloAsync(cdTipoTitulo));
        }

        /// <summary>
        /// Inicializar o comando do adicionar removerto do carrinho.
        /// </summary>
        public TDCommand<Titulo> AdicionarRemoverCarrinhoCommand
        {
            // A single command both adds and removes, choosing by the tapped bond's current
            // Selecionado flag.
            get => new TDCommand<Titulo>((Titulo titulo) => ExecuteAdicionarRemoverCarrinho(titulo));
        }

        /// <summary>
        /// Obtém o detalhe do tesouro.
        /// </summary>
        public TDCommand<Titulo> DetalharTituloCommand
        {
            get => new TDCommand<Titulo>(async (Titulo titulo) => await ExecuteDetalharTituloAsync(titulo));
        }

        public TDCommand AvancarCommand
        {
            get => new TDCommand(async () => await ExecuteAvancarAsync());
        }

        public TDCommand<Titulo> VerDetalhesCommand
        {
            get => new TDCommand<Titulo>(async (Titulo titulo) => await ExecuteVerDetalhesSimularAsync(titulo));
        }

        /// <summary>
        /// Inicializar novas instancias da classe InvestirViewModel.
        /// </summary>
        public InvestirViewModel(
            IGetTitulosInvestirUseCase getTitulosInvestirUseCase,
            IGetTitulosSimuladorUseCase getTitulosSimuladorUseCase,
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IPageDialogService pageDialogService,
            ITelemetria telemetria)
            : base(navigationService,
                   pageDialogService,
                   telemetria,
                   dadosSettings)
        {
            _getTitulosInvestirUseCase = getTitulosInvestirUseCase;
            _getTitulosSimuladorUseCase = getTitulosSimuladorUseCase;
            _dadosSessao = dadosSessao;
            
            // Lista que contem os títulos válidos, para passar para a atualização da tabela.
            ListaTitulosInvestir = new ObservableCollection<Titulo>();
            // Filled only once, by the first unfiltered load that returns at least one bond;
            // filtered loads never change it. It is the reference list for pruning the cart.
            ListaTitulosInvestirDisponiveis = new List<Titulo>();
        }

        /// <summary>
        /// Comando para filtrar os títulos da lista de títulos pelo o código do tipo do título.
        /// </summary>
        /// <param name="cdTipoTitulo">O identificador do tipo do título.</param>
        private async System.Threading.Tasks.Task ExecuteFiltrarTipoTituloAsync(int? cdTipoTitulo)
        {
            // The filter is stored before reloading, and the reload then replaces the whole list
            // with bonds of that type.
            CdTipoTituloSelecionadoAtual = cdTipoTitulo.Value;
            await AtualizarListaTitulosAsync(cdTipoTitulo.Value);
        }

        private void ExecuteAdicionarRemoverCarrinho(Titulo titulo)
        {
            // Selecionado mirrors cart membership as set by SincronizaInformacoesCarrinho, so true
            // means the bond is being removed: its code leaves the stored cart, its amount leaves
            // the session and the amount on the object is cleared.
            if (titulo.Selecionado)
            {
                DadosSettings.RemoverTituloCarrinhoInvestir(titulo.Codigo.ToString());
                _dadosSessao.RemoverTituloEValorParaInvestir(titulo.Codigo);
                titulo.ValorOperacaoInformadoCarrinho = null;
            }
            else
            {
                // Adding only records the code; no amount is set at this point.
                DadosSettings.AdicionarTituloCarrinhoInvestir(titulo.Codigo.ToString());
            }
            // Re-derives every bond's flag and button style from the stored cart instead of
            // flipping just the tapped one, so the screen follows storage.
            SincronizaInformacoesCarrinho();
        }

        /// <summary>
        /// Sincronizar informações do caarrinho de compras.
        /// </summary>
        private void SincronizaInformacoesCarrinho()
        {
            // Cart codes are strings and bond codes are compared through ToString, so a Codigo of
            // 5 matches a stored "5".
            List<string> listaCodCarrinho = DadosSettings.ObtemTitulosCarrinhoInvestir();
            foreach (var titulo in ListaTitulosInvestir)
            {
                titulo.Selecionado = listaCodCarrinho.Contains(titulo.Codigo.ToString());
                titulo.TipoBotaoItem = titulo.Selecionado ? EnumTipoBotao.SELECIONADO : EnumTipoBotao.PRIMARIO;
            }

            // Verifica se há algum título no carrrinho, mas que não está na nova lista.
            foreach (string codTituloCarrinho in listaCodCarrinho.ToArray())
            {
                // Each cart code is looked up in the reference list from the first unfiltered
                // load, not in the filtered list on screen, so filtering does not empty the cart.
                // If the reference list is still empty, for example offline with no cached market,
                // every cart code is removed.
                Titulo tituloDisponivelNovaLista = ListaTitulosInvestirDisponiveis.FirstOrDefault((Titulo t) => t.Codigo.ToString().Equals(codTituloCarrinho));
                if (tituloDisponivelNovaLista == null)
                {
                    DadosSettings.RemoverTituloCarrinhoInvestir(codTituloCarrinho);
                }
            }
            
            // Counted again after pruning, so the number excludes the codes just removed.
            QuantidadeItensCarrinho = DadosSettings.ObtemTitulosCarrinhoInvestir().Count();
        }

        /// <summary>
        /// Carrega informações detalhadas do título.
        /// </summary>
        /// <param name="titulo">O título.</param>
        private async System.Threading.Tasks.Task ExecuteDetalharTituloAsync(Titulo titulo)
        {
            // Each section starts after a CRLF with a blank line between sections, and empty
            // detail fields still produce their headings.
            string strCaract = $"\r\nCaracterística : \r\n{titulo.DetalhamentoCaracteristica}";
            string strPerfil = $"\r\n\r\nPerfil : \r\n{titulo.DetalhamentoPerfil}";
            string strObjetivo = $"\r\n\r\nObjetivo : \r\n{titulo.DetalhamentoObjetivo}";

            await _pageDialogService.DisplayAlertAsync(titulo.Nome, $"{strCaract}{strPerfil}{strObjetivo}", "OK");
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            if(parameters == null)
                return;

            // Going back discards every typed amount, on the bond objects and in the session,
            // while the cart codes in DadosSettings stay.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                foreach(var titulo in ListaTitulosInvestir)
                {
                    titulo.ValorOperacaoInformadoCarrinho = null;
                }
                _dadosSessao.LimparListaTituloEValorParaInvestir();
            }
        }

        /// <inheritdoc />
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Puts back the bond's own code if it was swapped for the simulator code.
            _restaurarCodigoTitulo?.Invoke();
            // Cleared so the same undo is not run a second time by the next swap.
            _restaurarCodigoTitulo = null;

            // Every arrival, including a return from another page, resets the filter to all types
            // and reloads.
            CdTipoTituloSelecionadoAtual = Indexador.TODOS;

            // Because OnNavigatedTo is async void, it returns before the load ends; load errors
            // are caught and logged inside AtualizarListaTitulosAsync.
            await AtualizarListaTitulosAsync(Indexador.TODOS);
        }

        private async System.Threading.Tasks.Task AtualizarListaTitulosAsync(int cdTipoTitulo)
        {
            try
            {
                // Cleared first, so both the online and the offline path append to an empty list.
                ListaTitulosInvestir.Clear();
                if (UtilConexao.ConexaoInternetAtiva())
                {
                    await BuscaDadosServicoB3Async(cdTipoTitulo);
                }
                else
                {
                    BuscaDadosOffline(cdTipoTitulo);
                }

                // Reached only when filling succeeded; an exception before this jumps to the catch
                // and skips the cart sync for this load.
                SincronizaInformacoesCarrinho();
            }
            catch (Exception ex)
            {
                // The error is logged with the view model's type name and is not shown to the user
                // here.
                _telemetria.LogarErro($"[{GetType().Name}]", ex);
            }
        }

        private async System.Threading.Tasks.Task BuscaDadosServicoB3Async(int cdTipoTitulo)
        {
            await doAsync(async () =>
            {
                // Always asks for the secondary market, filtered by the given type code.
                Models.Servicos.TreasuryBondsInfoResponse response = await _getTitulosInvestirUseCase.GetTitulosInvestir((int)TipoMercado.MercadoSecundario, cdTipoTitulo);
                var simuladorTitulosResponse = await _getTitulosSimuladorUseCase.GetTitulosSimulador();
                // Marks as simulable each investable bond whose Nome equals a simulator bond's
                // Nome under ordinal, case-sensitive string.Equals, and copies that simulator code
                // into CodigoSimulador; bonds with no match are left as they are.
                foreach (var itemTituloSimulador in simuladorTitulosResponse.ListaTitulos)
                {
                    foreach (var itemTituloInvestir in response.ListaTitulosDisponiveis)
                    {
                        if (itemTituloSimulador.Nome.Equals(itemTituloInvestir.Titulo.Nome))
                        {
                            itemTituloInvestir.Titulo.IsDisponivelSimulacao = true;
                            itemTituloInvestir.Titulo.CodigoSimulador = itemTituloSimulador.Codigo;
                        }
                    }
                }
                
                // Only the first unfiltered load with results fills the reference list used by
                // SincronizaInformacoesCarrinho.
                if (cdTipoTitulo == Indexador.TODOS && ListaTitulosInvestirDisponiveis.Count == 0)
                {
                    ListaTitulosInvestirDisponiveis.AddRange(response.ListaTitulosDisponiveis.Select(t => t.Titulo).ToList());
                }
                SetarInformacoesTitulos(response.ListaTitulosDisponiveis.Select(t => t.Titulo).ToList());
                SetarInformacoesMercado(response.Mercado);

                // Stores the market, the bond list for this market and type code, and the quote
                // time, so that BuscaDadosOffline can show them later without a connection.
                DadosSettings.SalvarMercadoOffline(response.Mercado);
                DadosSettings.SalvarListaTitulosOffline(response.ListaTitulosDisponiveis.Select(t => t.Titulo).ToList(), (int)TipoMercado.MercadoSecundario, cdTipoTitulo);
                DadosSettings.SalvarDataHoraUltimaAtualizacaoCotacoes(response.Mercado.DataHoraUltimaAtualizacaoCotacoes);
            });
        }

        private void BuscaDadosOffline(int cdTipoTitulo)
        {
            // Without a cached market the method returns at once, leaving the list empty and
            // reading no cached bonds.
            Mercado mercado = DadosSettings.ObterMercadoOffline();
            if (mercado == null)
                return;
            
            SetarInformacoesMercado(mercado);
            // Uses the same market and type arguments the online path saves under, so an offline
            // filter shows what an earlier online load of that type stored.
            var listaTitulosOffline = DadosSettings.ObterListaTitulosOffline((int)TipoMercado.MercadoSecundario, cdTipoTitulo);
            if (cdTipoTitulo == Indexador.TODOS && ListaTitulosInvestirDisponiveis.Count == 0)
            {
                ListaTitulosInvestirDisponiveis.AddRange(listaTitulosOffline.Select(t => t).ToList());
            }
            foreach(var titulo in listaTitulosOffline)
            {                
                // Rebuilds each cached bond's IndexadorTitulo from its CdTipoTitulo, named with
                // the uppercased default name for that code.
                titulo.IndexadorTitulo = new Indexador() { Codigo = titulo.CdTipoTitulo, Nome = Indexador.ObtemNomePadrao(titulo.CdTipoTitulo).ToUpper() };
            }
            SetarInformacoesTitulos(listaTitulosOffline);
        }

        private void SetarInformacoesMercado(Mercado mercado)
        {
            TextoDataHoraAtualizacaoTabela = $"{UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra(mercado.DataHoraUltimaAtualizacaoCotacoes)}";
            TextoInformacaoMercado = mercado.DescricaoSituacao;

            // Picks the icon glyph from the market situation code, and unknown codes get the same
            // glyph as INDISPONIVEL.
            switch (mercado.Situacao)
            {
                case (int)SituacaoMercado.APURACAO:
                    FonteIconeInformacaoMercado = "~";
                    break;
                case (int)SituacaoMercado.INDISPONIVEL:
                    FonteIconeInformacaoMercado = "^";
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

            // The connection is checked again here, so with no connection the offline text and
            // glyph replace the situation-based ones, even for a cached market.
            if (!UtilConexao.ConexaoInternetAtiva())
            {
                TextoInformacaoMercado = "Sem conexão";
                FonteIconeInformacaoMercado = "`";
            }
        }

        /// <summary>
        /// Seta informações aos títulos que serão exibidas na lista de títulos disponível e adiciona na lista
        /// da tabela de títulos.
        /// </summary>
        /// <param name="listaTitulos">Lista com os títulos que serão exibidos na tabela de títulos.</param>
        private void SetarInformacoesTitulos(List<Titulo> listaTitulos)
        {
            foreach (var titulo in listaTitulos)
            {
                // Selection is reset here, so TipoBotaoItem always ends up PRIMARIO at this step;
                // the cart state is applied afterwards by SincronizaInformacoesCarrinho.
                titulo.Selecionado = false;
                titulo.TipoBotaoItem = titulo.Selecionado ? EnumTipoBotao.SELECIONADO : EnumTipoBotao.PRIMARIO;
                // Redemption fields show only for a logged-in user and never for the bonds named
                // RendA+ or Educa+.
                titulo.IsExibirCamposResgate = IsLogado && !titulo.Nome.Equals("RendA+") && !titulo.Nome.Equals("Educa+");

                if (!string.IsNullOrEmpty(titulo.DetalhamentoCaracteristica)
                    || !string.IsNullOrEmpty(titulo.DetalhamentoObjetivo)
                    || !string.IsNullOrEmpty(titulo.DetalhamentoPerfil))
                {
                    HasInfos = true;
                }
                else
                {
                    HasInfos = false;
                }
                ListaTitulosInvestir.Add(titulo);
            }
        }

        /// <summary>
        /// Validar os investimentos, verificando se está tudo correto para avançar para o próximo passo.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteAvancarAsync()
        {
            // The count comes from the last cart sync, not from the list on screen.
            if (QuantidadeItensCarrinho == 0)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Adicione pelo menos um Título no carrinho.", "OK");
            }
            else
            {
                await _navigationService.NavigateAsync("InvestirCarrinhoPage");
            }
        }

        private async System.Threading.Tasks.Task ExecuteVerDetalhesSimularAsync(Titulo titulo)
        {
            // IsDisponivelSimulacao is set in this class only by the name match in
            // BuscaDadosServicoB3Async.
            if (titulo.IsDisponivelSimulacao)
            {
                // This overwrites the bond's own code with the simulator code on the shared
                // object. The original code is put back when this page is shown again.
                _restaurarCodigoTitulo?.Invoke();
                // The previous undo has just run, so codigoOriginal is the bond's own code even if
                // this same bond was swapped before.
                var codigoOriginal = titulo.Codigo;
                // The closure captures this bond object together with its original code.
                _restaurarCodigoTitulo = () => titulo.Codigo = codigoOriginal;
                // Until the undo runs, Codigo holds the simulator code, and that is what the
                // detail page and the following step receive.
                titulo.Codigo = titulo.CodigoSimulador;
                var navigationParams = new NavigationParameters
                {
                    { "paramSimuladorTitulo", titulo }
                };

                await _navigationService.NavigateAsync("InvestirSimuladorDetalhePage", navigationParams);
            }
            else
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Este título está temporariamente indisponível para simulação.", "OK");
        }

    }
}
