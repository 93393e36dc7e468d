/*
 * Drives the analytic statement page for one title at one institution: it loads a totals card and
 * paged rows of applications, tracks their expand/collapse state, and opens the evolution chart
 * for a chosen row. A New navigation stores the consolidated item and loads from it, and a back
 * navigation flagged with paramBackOrigemLogin reloads from that stored item.
 * ExecuteAtualizarDadosExtratoAsync is the one loader for the first load, the login reload and the
 * "more items" button. It shares numeroPagina to decide which page to request and whether the
 * button stays visible. Leaving by back navigation adds a flag to the parameters passed along.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.Constantes;
using PelviRen.DadosLocais;
using PelviRen.Dependencias;
using PelviRen.Features.Extrato.Domain;
using PelviRen.Helpers;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;
using Microsoft.AppCenter.Crashes;

namespace PelviRen.Features.Extrato.Views.ViewModel
{
    public class ExtratoAnaliticoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Holds the last page loaded while more pages remain. It goes back to 1 once the final
        /// page arrives or the response has no paging data, so the next plain load starts over.
        /// </summary>
        private int numeroPagina = 1;
        private ExtratoConsolidadoInstituicaoTitulo _paramExtratoConsolidadoInstituicaoTitulo;
        private bool _isCardTotalExpandido;
        private string _textoExpandirRetrairTotal;
        private string _textoBotaoPaginacao;
        private ExtratoAnaliticoTotal _extratoAnaliticoTotal;
        private bool _isBotaoPaginacaoVisivel;
        private bool _isExtratoDisponivelNoPeriodo;
        private string _NomeInstituicaoFinanceira;
        private string _DataPosicao;
        private string _DataVencimentoTitulo;
        private string _NomeTitulo;
        private string _anoTitulo;
        private string _corTitulo;

        private readonly IGetExtratoAnaliticoUseCase _getExtratoAnaliticoUseCase;
        private readonly IOrientationHandler _orientationHandler;

        /// <summary>
        /// These are the rows shown in the list. The list is cleared only when page 1 is requested;
        /// later pages are appended to it.
        /// </summary>
        public ObservableCollection<ExtratoAnaliticoData> ListaDatasExtratoAnalitico { get; }
        public ExtratoConsolidadoInstituicaoTitulo ParamExtratoConsolidadoInstituicaoTitulo
        {
            get { return _paramExtratoConsolidadoInstituicaoTitulo; }
            set { SetProperty(ref _paramExtratoConsolidadoInstituicaoTitulo, value); }
        }
        public bool IsCardTotalExpandido
        {
            get { return _isCardTotalExpandido; }
            set { SetProperty(ref _isCardTotalExpandido, value); }
        }
        public string TextoExpandirRetrairTotal
        {
            get { return _textoExpandirRetrairTotal; }
            set { SetProperty(ref _textoExpandirRetrairTotal, value); }
        }
        public string TextoBotaoPaginacao
        {
            get { return _textoBotaoPaginacao; }
            set { SetProperty(ref _textoBotaoPaginacao, value); }
        }
        public ExtratoAnaliticoTotal ExtratoAnaliticoTotal
        {
            get { return _extratoAnaliticoTotal; }
            set { SetProperty(ref _extratoAnaliticoTotal, value); }
        }
        public bool IsBotaoPaginacaoVisivel
        {
            get { return _isBotaoPaginacaoVisivel; }
            set { SetProperty(ref _isBotaoPaginacaoVisivel, value); }
        }
        public bool IsExtratoDisponivelNoPeriodo
        {
            get { return _isExtratoDisponivelNoPeriodo; }
            set { SetProperty(ref _isExtratoDisponivelNoPeriodo, value); }
        }
        public string NomeInstituicaoFinanceira
        {
            get { return _NomeInstituicaoFinanceira; }
            set { SetProperty(ref _NomeInstituicaoFinanceira, value); }
        }
        public string DataPosicao
        {
            get { return _DataPosicao; }
            set { SetProperty(ref _DataPosicao, value); }
        }
        public string DataVencimentoTitulo
        {
            get { return _DataVencimentoTitulo; }
            set { SetProperty(ref _DataVencimentoTitulo, value); }
        }
        public string NomeTitulo
        {
            get { return _NomeTitulo; }
            set { SetProperty(ref _NomeTitulo, value); }
        }
        public string AnoTitulo
        {
            get { return _anoTitulo; }
            set { SetProperty(ref _anoTitulo, value); }
        }
        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }

        /// <summary>
        /// Each read of a command property below builds a new command instance.
        /// </summary>
        public DelegateCommand ExpandirRetrairTotalCommand
        {
            get { return new DelegateCommand(ExecuteExpandirRetrairTotal); }
        }

        public TDCommand ExibirInformacoesExtratoCommand
        {
            get { return new TDCommand(async () => await ExecuteExibirInformacoesExtratoAsync()); }
        }

        public TDCommand<ExtratoAnaliticoData> ExibirGraficoDataCommand
        {
            get { return new TDCommand<ExtratoAnaliticoData>(async (ExtratoAnaliticoData extratoAnaliticoData) => await ExecuteExibirGraficoDataAsync(extratoAnaliticoData)); }
        }

        public DelegateCommand<ExtratoAnaliticoData> ExpandirRetrairDataAplicacaoCommand
        {
            get { return new DelegateCommand<ExtratoAnaliticoData>((ExtratoAnaliticoData extratoAnaliticoData) => ExecuteExpandirRetrairDataAplicacao(extratoAnaliticoData)); }
        }

        public TDCommand PaginarOperacoesCommand
        {
            get { return new TDCommand(async () => await ExecutePaginarAsync()); }
        }

        public ExtratoAnaliticoViewModel(
            IGetExtratoAnaliticoUseCase getExtratoAnaliticoUseCase,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            INavigationService navigationService,
            ITelemetria telemetria,
            IOrientationHandler orientationHandler) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getExtratoAnaliticoUseCase = getExtratoAnaliticoUseCase;
            ListaDatasExtratoAnalitico = new ObservableCollection<ExtratoAnaliticoData>();

            // The button caption shows the page size. For example, a page size of 10 gives "+10
            // itens".
            TextoBotaoPaginacao = $"+{ConstantesSistema.EXTRATO_ANALITICO_NUMERO_ITENS_POR_PAGINA} itens";

            _orientationHandler = orientationHandler;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // On a back navigation, naoRecarregarInstituicoesFinanceiras = true is added to the
            // parameters that travel with it.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                parameters.Add("naoRecarregarInstituicoesFinanceiras", true);
            }
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The consolidated item must arrive under the key itemExtratoConsolidado, because both
            // the later reloads and the paging read it from the stored property.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                ParamExtratoConsolidadoInstituicaoTitulo = (ExtratoConsolidadoInstituicaoTitulo)parameters["itemExtratoConsolidado"];
                await ExecuteAtualizarDadosExtratoAsync(ParamExtratoConsolidadoInstituicaoTitulo);
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                // A login reload passes no paging flag, so it requests page numeroPagina. That is
                // 1 unless an earlier load left more pages to fetch.
                if (parameters.ContainsKey("paramBackOrigemLogin"))
                {
                    await ExecuteAtualizarDadosExtratoAsync(ParamExtratoConsolidadoInstituicaoTitulo);
                }
            }
        }

        private void ExecuteExpandirRetrairTotal()
        {
            // The toggle is driven by the text. "+" expands the card; any other value, including a
            // null before the first load, collapses it and sets "+".
            if (TextoExpandirRetrairTotal == "+")
            {
                IsCardTotalExpandido = true;
                TextoExpandirRetrairTotal = "-";
            }
            else
            {
                IsCardTotalExpandido = false;
                TextoExpandirRetrairTotal = "+";
            }
        }

        private async Task ExecuteExibirInformacoesExtratoAsync()
        {
            await _pageDialogService.DisplayAlertAsync("Entenda o Extrato", MensagensSistema.MSG_TEXTO_INFO_EXTRATO_ANALITICO, "OK");
        }

        private void ExecuteExpandirRetrairDataAplicacao(ExtratoAnaliticoData extratoAnaliticoData)
        {
            // A null row is ignored. Otherwise the row's own flag and text flip in place, with "+"
            // meaning the row is collapsed.
            if (extratoAnaliticoData == null)
                return;

            if (extratoAnaliticoData.TextoExpandirRetrairCard == "+")
            {
                extratoAnaliticoData.IsCardExpandido = true;
                extratoAnaliticoData.TextoExpandirRetrairCard = "-";
            }
            else
            {
                extratoAnaliticoData.IsCardExpandido = false;
                extratoAnaliticoData.TextoExpandirRetrairCard = "+";
            }
        }
        private void AtualizaItemNaLista(ExtratoAnaliticoData extratoAnaliticoData)
        {
            // Removing and reinserting at the same index makes the collection raise remove and add
            // notifications for that row. If the item is not in the list, IndexOf gives -1 and
            // Insert throws.
            var ind = ListaDatasExtratoAnalitico.IndexOf(extratoAnaliticoData);
            ListaDatasExtratoAnalitico.Remove(extratoAnaliticoData);
            ListaDatasExtratoAnalitico.Insert(ind, extratoAnaliticoData);
        }

        private async Task ExecuteExibirGraficoDataAsync(ExtratoAnaliticoData extratoAnaliticoData)
        {
            // Title-level values come from ExtratoAnaliticoTotal and row-level values from the
            // tapped row. The keys must match the ones the chart page reads.
            INavigationParameters parameters = new NavigationParameters();

            parameters.Add("paramCodigoTitulo", this.ExtratoAnaliticoTotal.CodigoTitulo);
            parameters.Add("paramNomeTitulo", this.ExtratoAnaliticoTotal.NomeTitulo);
            parameters.Add("paramDtPosicao", this.ExtratoAnaliticoTotal.DataPosicao);
            parameters.Add("paramQtdTitulo", extratoAnaliticoData.Quantidade);
            parameters.Add("paramValorBruto", extratoAnaliticoData.ValorBrutoFormatado);
            parameters.Add("paramDataAplicacao", extratoAnaliticoData.DataAplicacao);
            parameters.Add("rentabilidadeContratada", extratoAnaliticoData.Rentabilidade_Contratada);
            parameters.Add("rentabilidadeacumuldada", extratoAnaliticoData.Rentabilidade_AcumuladaAnualizada);

            // The chart opens modally, so its OnNavigatedTo receives these parameters with
            // NavigationMode.New.
            await _navigationService.NavigateAsync("ExtratoAnaliticoGraficoEvolucaoTituloPage", parameters, useModalNavigation: true, animated: true);
        }

        /// <summary>
        /// origemPaginacao set to true means "fetch the page after numeroPagina". Null or false
        /// means "fetch numeroPagina itself".
        /// </summary>
        private async Task ExecuteAtualizarDadosExtratoAsync(ExtratoConsolidadoInstituicaoTitulo extratoConsolidadoInstituicaoTituloAtual, bool? origemPaginacao = default)
        {
            await doAsync(async () =>
            {
                // The totals card is reset to collapsed on every load, including paging.
                TextoExpandirRetrairTotal = "+";
                IsCardTotalExpandido = false;

                string cpfUsuario = _dadosSettings.ObtemCpfUltimoUsuario();
                int codigoInstituicaoFinanceira = extratoConsolidadoInstituicaoTituloAtual.CodigoInstituicao;
                int codigoTitulo = extratoConsolidadoInstituicaoTituloAtual.Titulo.Codigo;
                string anoMesPosicao = extratoConsolidadoInstituicaoTituloAtual.AnoMesPosicao;

                // The next page is chosen before the request, e.g. after page 1 of 3 the next call
                // asks for page 2; the counter only advances once the request returns.
                int paginaSolicitada = origemPaginacao.GetValueOrDefault() ? numeroPagina + 1 : numeroPagina;

                // Requesting page 1 starts a fresh list and hides the button until the response
                // shows that more pages exist.
                if (paginaSolicitada == 1)
                {
                    ListaDatasExtratoAnalitico.Clear();
                    IsBotaoPaginacaoVisivel = false;
                }

                var response = await _getExtratoAnaliticoUseCase.GetExtratoAnalitico(cpfUsuario, anoMesPosicao, codigoInstituicaoFinanceira, codigoTitulo, paginaSolicitada, ConstantesSistema.EXTRATO_ANALITICO_NUMERO_ITENS_POR_PAGINA);

                // This comparison is false when Paginacao or its total is null, so the else branch
                // hides the button. For example, page 2 of 3 stores 2 and keeps the button, while
                // page 3 of 3 resets numeroPagina to 1.
                if (paginaSolicitada < response.Paginacao?.NumeroTotalDePaginas)
                {
                    numeroPagina = paginaSolicitada;
                    IsBotaoPaginacaoVisivel = true;
                }
                else
                {
                    numeroPagina = 1;
                    IsBotaoPaginacaoVisivel = false;
                }

                ExtratoAnaliticoTotal = response.ExtratoAnaliticoTotal;
                // A null total is treated as no statement for the period. Only the availability
                // flag changes, and the header fields keep their earlier values.
                if (ExtratoAnaliticoTotal != null)
                {
                    IsExtratoDisponivelNoPeriodo = true;

                    // Values from the consolidated item overwrite the ones in the response total.
                    // ExecuteExibirGraficoDataAsync later reads the code, name and position date
                    // from this total.
                    ExtratoAnaliticoTotal.NomeTitulo = extratoConsolidadoInstituicaoTituloAtual.Titulo.Nome;
                    ExtratoAnaliticoTotal.CodigoTitulo = extratoConsolidadoInstituicaoTituloAtual.Titulo.Codigo;
                    ExtratoAnaliticoTotal.NomeInstituicaoFinanceira = extratoConsolidadoInstituicaoTituloAtual.NomeInstituicao;
                    ExtratoAnaliticoTotal.DataPosicao = extratoConsolidadoInstituicaoTituloAtual.DataPosicao;
                    ExtratoAnaliticoTotal.DataVencimentoTitulo = extratoConsolidadoInstituicaoTituloAtual.Titulo.DataVencimentoFormatada;

                    NomeInstituicaoFinanceira = ExtratoAnaliticoTotal.NomeInstituicaoFinanceira;
                    DataPosicao = ExtratoAnaliticoTotal.DataPosicao;
                    DataVencimentoTitulo = ExtratoAnaliticoTotal.DataVencimentoTitulo;

                    // The same name is split into its non-digit and digit parts. For example, a
                    // name ending in 2035 yields "2035" as AnoTitulo.
                    NomeTitulo = UtilFormatacao.RetirarCaracteresNumericos(ExtratoAnaliticoTotal.NomeTitulo);
                    AnoTitulo = UtilFormatacao.RetirarCaracteresNaoNumericos(ExtratoAnaliticoTotal.NomeTitulo);
                    CorTitulo = extratoConsolidadoInstituicaoTituloAtual.Titulo.CorTitulo;

                    foreach (var extratoAnaliticoData in response.ListaExtratoAnaliticoData)
                    {
                        // Each incoming row starts collapsed and receives the title's indexer code
                        // before it is checked against the list.
                        extratoAnaliticoData.TextoExpandirRetrairCard = "+";
                        extratoAnaliticoData.IsCardExpandido = false;
                        extratoAnaliticoData.TipoTituloCodigo = extratoConsolidadoInstituicaoTituloAtual.Titulo.IndexadorTitulo.Codigo;

                        // Contains compares with Equals, so a row equal to one already listed is
                        // skipped and the existing row keeps its place.
                        if (!ListaDatasExtratoAnalitico.Contains(extratoAnaliticoData))
                        {
                            ListaDatasExtratoAnalitico.Add(extratoAnaliticoData);
                        }
                    }
                }
                else
                {
                    IsExtratoDisponivelNoPeriodo = false;
                }
            });
        }

        private async Task ExecutePaginarAsync()
        {
            // The "more items" button asks for the page after numeroPagina. Because that page is
            // not 1, the result is appended to the list without clearing it.
            await ExecuteAtualizarDadosExtratoAsync(ParamExtratoConsolidadoInstituicaoTitulo, true);
        }
    }
}
