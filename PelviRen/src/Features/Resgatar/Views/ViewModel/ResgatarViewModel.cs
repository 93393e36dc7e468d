/*
 * Drives a redemption screen that lists titles the user can redeem, filtered by a title-type code
 * and an optional financial institution, with a per-session cart. Opening the page loads the
 * user's institutions, selects the MEUS_TITULOS type and refreshes the list. Every refresh goes
 * through AtualizarListaTitulosAsync: it clears the collection, fetches from the use case when
 * online (saving market data and titles for later), or else rebuilds from the saved data, then
 * applies visibility and cart flags. Commands change the type filter, the selected institution and
 * cart membership, show title details, and advance to the cart page with the chosen institution.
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
using PelviRen.Enums;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Resgatar.Views.ViewModel
{
    public class ResgatarViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Type code used for the last refresh; the institution picker and blocked-institution
        /// handling reuse it to reload the same type.
        /// </summary>
        private int _cdTipoTituloSelecionalAtual;
        private string _textoDataHoraAtualizacaoTabela;
        private string _fonteIconeInformacaoMercado;
        private string _textoInformacaoMercado;
        private string _textoMensagemSemMeusTitulos;
        private bool _isExibirTitulos;
        private InstituicaoFinanceira _instituicaoFinanceiraSelectedItem;
        private bool _isLogado;
        /// <summary>
        /// Last institution accepted by the picker handler; used to skip repeated selections and to
        /// restore the picker when the user declines to switch.
        /// </summary>
        private InstituicaoFinanceira _instituicaoSelecionadaAnterior;
        /// <summary>
        /// True from navigation until the picker handler completes a refresh; while set, switching
        /// institution skips the confirmation prompt and forces the MEUS_TITULOS type.
        /// </summary>
        private bool IsPaginaRecemAberta;

        private readonly IGetTitulosUseCase _getTitulosUseCase;
        private readonly IDadosSessao _dadosSessao;

        public ObservableCollection<TituloDisponivel> ListaTitulosResgatar { get; }
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; }

        public int CdTipoTituloSelecionadoAtual
        {
            get => _cdTipoTituloSelecionalAtual;
            set => SetProperty(ref _cdTipoTituloSelecionalAtual, value);
        }

        public string TextoDataHoraAtualizacaoTabela
        {
            get => _textoDataHoraAtualizacaoTabela;
            set => SetProperty(ref _textoDataHoraAtualizacaoTabela, value);
        }

        public string FonteIconeInformacaoMercado
        {
            get => _fonteIconeInformacaoMercado;
            set => SetProperty(ref _fonteIconeInformacaoMercado, value);
        }

        public string TextoInformacaoMercado
        {
            get => _textoInformacaoMercado;
            set => SetProperty(ref _textoInformacaoMercado, value);
        }

        public string TextoMensagemSemMeusTitulos
        {
            get => _textoMensagemSemMeusTitulos;
            set => SetProperty(ref _textoMensagemSemMeusTitulos, value);
        }

        public bool IsExibirTitulos
        {
            get => _isExibirTitulos;
            set => SetProperty(ref _isExibirTitulos, value);
        }

        public InstituicaoFinanceira InstituicaoFinanceiraSelectedItem
        {
            get => _instituicaoFinanceiraSelectedItem;
            set
            {
                if(_instituicaoFinanceiraSelectedItem != value)
                    SetProperty(ref _instituicaoFinanceiraSelectedItem, value);
            }
        }

        /// <summary>
        /// Reads always come from the session, so the value passed to the setter only updates the
        /// backing field through SetProperty and is never returned by the getter.
        /// </summary>
        public bool IsLogado
        {
            get => _dadosSessao.IsLogado();
            set => SetProperty(ref _isLogado, value);
        }

        public Xamarin.Forms.Command<int> FiltrarTipoTituloCommand => new Xamarin.Forms.Command<int>(async cdTipoTitulo => await ExecuteFiltrarTipoTituloAsync(cdTipoTitulo));
        public TDCommand<TituloDisponivel> AdicionarRemoverCarrinhoCommand => new TDCommand<TituloDisponivel>(tituloDisponivel => ExecuteAdicionarRemoverCarrinho(tituloDisponivel));
        public TDCommand<TituloDisponivel> DetalharTituloCommand => new TDCommand<TituloDisponivel>(async tituloDisponivel => await ExecuteDetalharTituloAsync(tituloDisponivel));
        public TDCommand AvancarCommand => new TDCommand(async () => await ExecuteAvancarAsync());
        public TDCommand SelectedIndexChangedInstituicaoCommand => new TDCommand(async () => await ExecuteSelecaoPickerInstituicaoAsync());

        /// <summary>
        /// Both collections are created once here and only cleared and refilled afterwards, so
        /// bindings to them stay attached.
        /// </summary>
        public ResgatarViewModel(IGetTitulosUseCase getTitulosUseCase, 
                                    INavigationService navigationService, 
                                    IDadosSettings dadosSettings,
                                    IDadosSessao dadosSessao,
                                    IPageDialogService pageDialogService, 
                                    ITelemetria telemetria) : base (navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosUseCase = getTitulosUseCase;
            _dadosSessao = dadosSessao;
            ListaTitulosResgatar = new ObservableCollection<TituloDisponivel>();
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();
        }

        /// <summary>
        /// Stores the chosen type before refreshing so later institution changes and
        /// blocked-institution reloads use the same type.
        /// </summary>
        private async Task ExecuteFiltrarTipoTituloAsync(int cdTipoTitulo)
        {
            CdTipoTituloSelecionadoAtual = cdTipoTitulo;
            await AtualizarListaTitulosAsync(cdTipoTitulo);
        }

        /// <summary>
        /// Must run after the list is filled, because for MEUS_TITULOS visibility depends on the
        /// item count. Other type codes always show the list. MEUS_TITULOS hides it and sets the
        /// empty-state message when the session is not logged in or the list is empty.
        /// </summary>
        private void VerificarExibicaoTitulos(int cdTipoTitulo)
        {
            IsExibirTitulos = true;
            if(cdTipoTitulo == Indexador.MEUS_TITULOS)
            {
                if(!_dadosSessao.IsLogado())
                {
                    IsExibirTitulos = false;
                    TextoMensagemSemMeusTitulos = "Ops! Para visualizar seus títulos você precisa entrar no aplicativo com sua senha.";
                }
                else
                {
                    IsExibirTitulos = ListaTitulosResgatar.Count > 0;
                    TextoMensagemSemMeusTitulos = "Ops! Você ainda não possui títulos.";
                }
                
            }
        }

        /// <summary>
        /// Toggles the title in the session cart based on its current flag, then recomputes the
        /// flags of every listed title from the cart.
        /// </summary>
        private void ExecuteAdicionarRemoverCarrinho(TituloDisponivel tituloDisponivel)
        {
            if (tituloDisponivel.Titulo.AdicionadoAoCarrinho)
            {
                _dadosSessao.RemoverTituloCarrinhoResgatar(tituloDisponivel);
            }
            else
            {
                _dadosSessao.AdicionarTituloCarrinhoResgatar(tituloDisponivel);
            }

            SincronizaInformacoesCarrinho();
        }

        /// <summary>
        /// Matches cart entries to listed titles by comparing their codes as strings, because the
        /// listed objects may be different instances from the ones in the cart. Each title gets the
        /// selected button type when it is in the cart and the primary one otherwise.
        /// </summary>
        private void SincronizaInformacoesCarrinho()
        {
            var listaTitulosCarrinho = _dadosSessao.ObtemTitulosCarrinhoResgatar();
            foreach (var tituloLista in ListaTitulosResgatar)
            {
                tituloLista.Titulo.AdicionadoAoCarrinho = listaTitulosCarrinho.Any(t => t.Titulo.Codigo.ToString() == tituloLista.Titulo.Codigo.ToString());
                tituloLista.Titulo.TipoBotaoItem = tituloLista.Titulo.AdicionadoAoCarrinho ? EnumTipoBotao.SELECIONADO : EnumTipoBotao.PRIMARIO;
            }
        }

        /// <summary>
        /// Builds the alert body from the characteristic, which is always included, plus profile
        /// and objective sections only when they are non-empty. For example, with only a profile,
        /// the body holds two sections separated by a blank line. The title name is the alert
        /// caption.
        /// </summary>
        private async Task ExecuteDetalharTituloAsync(TituloDisponivel tituloDisponivel)
        {
            string textoAlert = $"\r\nCaracterística : \r\n{tituloDisponivel.Titulo.DetalhamentoCaracteristica}";

            if (!string.IsNullOrEmpty(tituloDisponivel.Titulo.DetalhamentoPerfil))
                textoAlert += $"\r\n\r\nPerfil : \r\n{tituloDisponivel.Titulo.DetalhamentoPerfil}";

            if (!string.IsNullOrEmpty(tituloDisponivel.Titulo.DetalhamentoObjetivo))
                textoAlert += $"\r\n\r\nObjetivo : \r\n{tituloDisponivel.Titulo.DetalhamentoObjetivo}";

            await _pageDialogService.DisplayAlertAsync(tituloDisponivel.Titulo.Nome, textoAlert, "OK");
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Institutions are loaded before the first refresh so that a single institution is already
        /// selected and filters the first fetch.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsPaginaRecemAberta = true;
            CarregarListaInstituicoesUsuarioSessao();
            CdTipoTituloSelecionadoAtual = Indexador.MEUS_TITULOS;
            await AtualizarListaTitulosAsync(Indexador.MEUS_TITULOS);
            // Assigned after the refresh so the notification reflects the session state once data
            // has loaded.
            IsLogado = _dadosSessao.IsLogado();
        }

        /// <summary>
        /// Clearing first keeps repeated refreshes from piling up items. The online check picks the
        /// service path or the saved-data path, and the visibility and cart flag steps run only
        /// after the list has been filled.
        /// </summary>
        private async Task AtualizarListaTitulosAsync(int cdTipoTitulo)
        {
            await doAsync(async () =>
            {
                ListaTitulosResgatar.Clear();

                if(UtilConexao.ConexaoInternetAtiva(DadosSettings))
                    await BuscaDadosServicoB3Async(cdTipoTitulo);
                else
                    BuscaDadosOffline(cdTipoTitulo);

                VerificarExibicaoTitulos(cdTipoTitulo);
                SincronizaInformacoesCarrinho();
            });
        }

        /// <summary>
        /// Filters the response by the selected institution, then sets each title's displayed
        /// redeemable value. With a selection, the value comes from that institution's gross value;
        /// the filter kept only titles listing that institution, so First finds a match. Without a
        /// selection, the title's total is used.
        /// </summary>
        private async Task BuscaDadosServicoB3Async(int cdTipoTitulo)
        {
            var treasuryBondsInfoResponse = await _getTitulosUseCase.GetTitulos(TipoTransacao.RESGATAR, cdTipoTitulo);
            var listaTitulosFiltrados = FiltrarTitulosPorInstituicao(treasuryBondsInfoResponse);

            foreach (var tituloDisponivelFiltrado in listaTitulosFiltrados)
            {
                if (treasuryBondsInfoResponse.ListaTitulosDisponiveis.Any(t => t.Titulo.Codigo.ToString() == tituloDisponivelFiltrado.Titulo.Codigo.ToString()))
                {
                    if (InstituicaoFinanceiraSelectedItem != null)
                    {
                        tituloDisponivelFiltrado.Titulo.ValorDisponivelResgateFiltrado = tituloDisponivelFiltrado.ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo).InstituicaoFinanceiraValorResgate.ValorBrutoDisponivelResgateNaInstituicao;
                    }
                    else
                        tituloDisponivelFiltrado.Titulo.ValorDisponivelResgateFiltrado = tituloDisponivelFiltrado.TotalValorBrutoDisponivelResgate;
                }
            }

            PovoarListaTitulosResgatar(listaTitulosFiltrados, cdTipoTitulo);

            SetarInformacoesMercado(treasuryBondsInfoResponse.Mercado);
            // The market data, the unfiltered titles of this type and the update timestamp are
            // saved so the offline path can rebuild the screen. Only the Titulo part of each item
            // is kept.
            DadosSettings.SalvarMercadoOffline(treasuryBondsInfoResponse.Mercado);
            DadosSettings.SalvarListaTitulosOffline(treasuryBondsInfoResponse.ListaTitulosDisponiveis.Select(t => t.Titulo).ToList(), TipoTransacao.RESGATAR, cdTipoTitulo);
            DadosSettings.SalvarDataHoraUltimaAtualizacaoCotacoes(treasuryBondsInfoResponse.Mercado.DataHoraUltimaAtualizacaoCotacoes);
        }

        /// <summary>
        /// Without saved market data it returns early, leaving the list empty.
        /// </summary>
        private void BuscaDadosOffline(int cdTipoTitulo)
        {
            var mercado = DadosSettings.ObterMercadoOffline();
            if (mercado == null) return;

            SetarInformacoesMercado(mercado);

            List<TituloDisponivel> listaTitulosDisponivel = new List<TituloDisponivel>();
            var listaTitulosOffline = DadosSettings.ObterListaTitulosOffline(TipoTransacao.RESGATAR, cdTipoTitulo);
            foreach (var titulo in listaTitulosOffline)
            {
                // The saved titles carry only their type code, so the indexer object is rebuilt
                // from it before wrapping each title. These wrappers hold no institution data, so
                // the offline list is not filtered by institution.
                titulo.IndexadorTitulo = new Indexador { Codigo = titulo.CdTipoTitulo, Nome = Indexador.ObtemNomePadrao(titulo.CdTipoTitulo) };
                listaTitulosDisponivel.Add(new TituloDisponivel() { Titulo = titulo });
            }

            PovoarListaTitulosResgatar(listaTitulosDisponivel, cdTipoTitulo);
        }

        /// <summary>
        /// Sets the timestamp text and description from the market, then picks an icon string by
        /// situation; unknown situations get the same icon as INDISPONIVEL.
        /// </summary>
        private void SetarInformacoesMercado(Mercado mercado)
        {
            TextoDataHoraAtualizacaoTabela = $"{UtilData.FormataDataHoraDDMMYYYYHHMMSeparadorBarra(mercado.DataHoraUltimaAtualizacaoCotacoes)}";
            TextoInformacaoMercado = mercado.DescricaoSituacao;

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

            // The connection is checked again here, so when it is down the text and icon are
            // replaced whatever the market situation, including on the offline path.
            if (!UtilConexao.ConexaoInternetAtiva(DadosSettings))
            {
                TextoInformacaoMercado = "Sem conexão";
                FonteIconeInformacaoMercado = "`";
            }
        }

        /// <summary>
        /// For MEUS_TITULOS only titles flagged as available for redemption are added; any other
        /// type code adds every title unchanged.
        /// </summary>
        private void PovoarListaTitulosResgatar(List<TituloDisponivel> listaTitulos, int cdTipoTitulo)
        {
            foreach (var tituloDisponivel in listaTitulos)
            {
                if(cdTipoTitulo == Indexador.MEUS_TITULOS)
                {                    
                    if (tituloDisponivel.IsDisponivelResgate)
                        ListaTitulosResgatar.Add(tituloDisponivel);
                }
                else
                {
                    ListaTitulosResgatar.Add(tituloDisponivel);
                }

            }
        }

        /// <summary>
        /// Checks run in order: the cart must be non-empty, a logged-in user must have picked an
        /// institution, and the institution must not be blocked. A null institution passes the
        /// block check, so a user who is not logged in navigates with a null parameter.
        /// </summary>
        private async Task ExecuteAvancarAsync()
        {
            try
            {
                IsBusy = true;
      
                if (_dadosSessao.ObtemTitulosCarrinhoResgatar().Count == 0)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Selecione pelo menos um Título para resgatar.", "OK");
                    return;
                }

                if (InstituicaoFinanceiraSelectedItem == null && _dadosSessao.IsLogado())
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "É obrigatória a seleção de uma instituição financeira.", "OK");
                    return;
                }

                if (!await ValidaInstituicaoBloqueada(InstituicaoFinanceiraSelectedItem))
                    return;

                var parameters = new NavigationParameters();
                parameters.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                // The institution travels as a navigation parameter so the cart page receives the
                // selection made here.
                await _navigationService.NavigateAsync("ResgatarCarrinhoPage", parameters);
            }
            catch (Exception ex)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", ex, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Ignored when not logged in, when nothing is selected, or when the selection equals the
        /// last accepted one.
        /// </summary>
        private async Task ExecuteSelecaoPickerInstituicaoAsync()
        {
            if (!_dadosSessao.IsLogado() || InstituicaoFinanceiraSelectedItem == null) return;
            if (InstituicaoFinanceiraSelectedItem == _instituicaoSelecionadaAnterior) return;

            // Confirmation is needed only after the first load and when a listed title already has
            // an amount entered for the cart.
            bool mudarInstituicaoFinanceira = !IsPaginaRecemAberta && ListaTitulosResgatar.Any(t => !string.IsNullOrEmpty(t.Titulo.ValorOperacaoInformadoCarrinho));
            
            if(mudarInstituicaoFinanceira)
            {
                // Answering "Sim" makes the alert return true, which is negated to false so the
                // switch goes ahead; "Não" leaves true and leads to restoring the previous
                // institution.
                mudarInstituicaoFinanceira = !(await _pageDialogService.DisplayAlertAsync("DrataDex", 
                                                                                            "Somente será permitido o resgate de títulos de uma instituição por vez. Não houve confirmação do resgate para os valores informados. Deseja trocar de instituição?",
                                                                                            "Sim",
                                                                                            "Não"));
            }

            if (mudarInstituicaoFinanceira)
            {
                InstituicaoFinanceiraSelectedItem = _instituicaoSelecionadaAnterior;
                return;
            }

            _instituicaoSelecionadaAnterior = InstituicaoFinanceiraSelectedItem;

            // The institution used for the block check is looked up by code in the logged user's
            // list; First throws if that code is missing there.
            var instituicao = _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo);
            // A blocked institution returns here before the flag is cleared, so the next selection
            // is still handled as a first load.
            if (!await ValidaInstituicaoBloqueada(instituicao)) return;

            if (IsPaginaRecemAberta) CdTipoTituloSelecionadoAtual = Indexador.MEUS_TITULOS;

            await AtualizarListaTitulosAsync(CdTipoTituloSelecionadoAtual);
            IsPaginaRecemAberta = false;
        }

        /// <summary>
        /// Loads only when logged in, the user has an institution list and the collection is still
        /// empty, so returning to the page does not reload it. Items are added sorted by name.
        /// </summary>
        private void CarregarListaInstituicoesUsuarioSessao()
        {
            if (_dadosSessao.IsLogado() && _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira != null && ListaInstituicoesFinanceiras.Count == 0)
            {
                ListaInstituicoesFinanceiras.Clear();
                
                foreach (var instituicao in _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.OrderBy(eci => eci.Nome).ToList())
                {
                    ListaInstituicoesFinanceiras.Add(instituicao);
                }

                // With exactly one institution it is selected automatically, so the user never has
                // to pick it.
                if (ListaInstituicoesFinanceiras.Count == 1)
                    InstituicaoFinanceiraSelectedItem = ListaInstituicoesFinanceiras[0];
            }
        }

        /// <summary>
        /// With an institution selected, it keeps only titles whose institution list contains that
        /// code and takes quantity and gross value from that entry; Single throws if the code
        /// appears twice in one title. With no selection, every title is kept with its totals.
        /// Values are formatted with UtilFormatacao, passing 2.
        /// </summary>
        private List<TituloDisponivel> FiltrarTitulosPorInstituicao(TreasuryBondsInfoResponse response)
        {
            List<TituloDisponivel> listaFiltrada = new List<TituloDisponivel>();

            if (InstituicaoFinanceiraSelectedItem != null)
            {
                listaFiltrada.Clear();

                foreach (var tituloDisponivel in response.ListaTitulosDisponiveis)
                {
                    if (tituloDisponivel.ListaInstituicaoFinanceira != null 
                        && tituloDisponivel.ListaInstituicaoFinanceira.Exists(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo))
                    {
                        var instituicaoFiltrada = tituloDisponivel.ListaInstituicaoFinanceira.Single(x => x.Codigo == InstituicaoFinanceiraSelectedItem.Codigo);
                        tituloDisponivel.QtdTotalBrutoDisponivelFiltradoPorInstituicao = instituicaoFiltrada.InstituicaoFinanceiraValorResgate.QuantidadeDisponivelResgateNaInstituicao;
                        tituloDisponivel.ValorTotalBrutoDisponivelFiltradoPorInstituicao = UtilFormatacao.FormataNumeroComMoeda(instituicaoFiltrada.InstituicaoFinanceiraValorResgate.ValorBrutoDisponivelResgateNaInstituicao, 2);
                        listaFiltrada.Add(tituloDisponivel);
                    }
                }
            }
            else
            {
                foreach (var tituloDisponivel in response.ListaTitulosDisponiveis)
                {
                    tituloDisponivel.QtdTotalBrutoDisponivelFiltradoPorInstituicao = tituloDisponivel.TotalQuantidadeDisponivelResgate;
                    tituloDisponivel.ValorTotalBrutoDisponivelFiltradoPorInstituicao = UtilFormatacao.FormataNumeroComMoeda(tituloDisponivel.TotalValorBrutoDisponivelResgate, 2);
                    listaFiltrada.Add(tituloDisponivel);
                }
            }

            return listaFiltrada;
        }

        /// <summary>
        /// Returns true for a null or unblocked institution. For a blocked one it shows the block
        /// description, clears the selection and reloads the current type without the institution
        /// filter, then returns false so the caller stops.
        /// </summary>
        private async Task<bool> ValidaInstituicaoBloqueada(InstituicaoFinanceira instituicao)
        {
            if (instituicao != null && instituicao.DadosOperacaoInstituicao.BloqueadoResgate)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", instituicao.DadosOperacaoInstituicao.DescricaoBloqueioResgate, "OK");

                InstituicaoFinanceiraSelectedItem = null;
                await AtualizarListaTitulosAsync(CdTipoTituloSelecionadoAtual);
                return false;
            }

            return true;
        }
    }
}
