/*
 * Drives a query screen that lists either scheduled items (Agendamento) or operations (Operacao),
 * one kind at a time, loaded page by page. Every fresh query goes through
 * ExecuteTipoConsultaAsync, which records the selected kind, resets the shared page counter and
 * flips the two visibility flags before calling the matching load method. Each load method stores
 * its filter in ultimoFiltro, asks its use case for a page, appends items not yet listed and
 * decides whether the "load more" button shows. The paging commands reuse ultimoFiltro with the
 * next page. Navigation handlers start a fresh query on first arrival and repeat one on some back
 * navigations.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using PelviRen.Models;
using Prism.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using PelviRen.Features.Consulta.Domain;
using PelviRen.DadosLocais;
using PelviRen.Commando;
using System;
using PelviRen.Servicos;
using PelviRen.Enums;

namespace PelviRen.Features.Consulta.Views.ViewModel
{
    public class ConsultaViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Both lists are created once in the constructor and afterwards only cleared or appended
        /// to, so bindings keep the same instances.
        /// </summary>
        public ObservableCollection<Agendamento> ListaAgendamentos { get; }

        public ObservableCollection<Operacao> ListaOperacoes { get; }

        bool agendamentosVisible;

        public bool AgendamentosVisible
        {
            get
            {
                return agendamentosVisible;
            }
            set
            {
                SetProperty(ref agendamentosVisible, value);
            }
        }

        bool operacoesVisible;

        public bool OperacoesVisible
        {
            get
            {
                return operacoesVisible;
            }
            set
            {
                SetProperty(ref operacoesVisible, value);
            }
        }

        private readonly IConsultarOperacoesUseCase _consultarOperacoesUseCase;
        private readonly IConsultarAgendamentoUseCase _consultarAgendamentoUseCase;
        private readonly IPagTesouroRequestPaymentRequestUseCase _pagTesouroRequestUseCase;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Set by every load, so paging and some back navigations repeat the latest query. This
        /// includes any TipoOperacao rewrite done in ExecuteConsultaOperacoesAsync.
        /// </summary>
        private FiltroConsulta ultimoFiltro;
        bool _isBotaoPaginacaoVisivel;

        public bool IsBotaoPaginacaoVisivel
        {
            get
            {
                return _isBotaoPaginacaoVisivel;
            }
            set
            {
                SetProperty(ref _isBotaoPaginacaoVisivel, value);
            }
        }

        bool _isBotaoPaginacaoOperacaoVisivel;

        public bool IsBotaoPaginacaoOperacaoVisivel
        {
            get
            {
                return _isBotaoPaginacaoOperacaoVisivel;
            }
            set
            {
                SetProperty(ref _isBotaoPaginacaoOperacaoVisivel, value);
            }
        }       

        /// <summary>
        /// Holds an EnumTipoConsulta value as int. ExecuteFiltrarTipoConsulta compares against it
        /// to skip reloading the kind already shown.
        /// </summary>
        int _cdTipoConsultaSelecionadoAtual;

        public int CdTipoConsultaSelecionadoAtual
        {
            get
            {
                return _cdTipoConsultaSelecionadoAtual;
            }
            set
            {
                SetProperty(ref _cdTipoConsultaSelecionadoAtual, value);
            }
        }

        /// <summary>
        /// Shared by both lists. It advances only when a paging request returns, and it is reset to 1
        /// once the last page has been loaded or a new filter arrives.
        /// </summary>
        private int numeroPagina = 1;

        public ConsultaViewModel(IPageDialogService pageDialogService,
                                 IConsultarOperacoesUseCase consultarOperacoesUseCase,
                                 IConsultarAgendamentoUseCase consultarAgendamentoUseCase,
                                 IDadosSessao dadosSessao,
                                 IPagTesouroRequestPaymentRequestUseCase pagTesouroRequestUseCase,
                                 INavigationService navigationService,
                                 IDadosSettings dadosSettings,
                                 ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _consultarOperacoesUseCase = consultarOperacoesUseCase;
            _consultarAgendamentoUseCase = consultarAgendamentoUseCase;
            _pagTesouroRequestUseCase = pagTesouroRequestUseCase;
            _dadosSessao = dadosSessao;
            ListaAgendamentos = new ObservableCollection<Agendamento>();
            ListaOperacoes = new ObservableCollection<Operacao>();
            // Operations are the kind shown before any query has run.
            AgendamentosVisible = false;
            OperacoesVisible = true;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode().Equals(NavigationMode.New))
            {
                _dadosSessao.LimparUltimoFiltroConsulta();
                CdTipoConsultaSelecionadoAtual = (int)EnumTipoConsulta.Operacao;
                await ExecuteTipoConsultaAsync(CdTipoConsultaSelecionadoAtual, new FiltroConsulta() { TipoOperacao = ((int)EnumTipoOperacao.TODOS).ToString() });
            }
            else if (parameters.GetNavigationMode().Equals(NavigationMode.Back))
            {
                // Returning with a filter keeps the kind already selected and queries with that
                // filter from page 1. Returning with either of the two marker keys instead repeats
                // ultimoFiltro. Any other back navigation leaves the screen as it was.
                if (parameters.ContainsKey("paramFiltroConsulta"))
                {
                    var filtro = (FiltroConsulta)parameters["paramFiltroConsulta"];
                    await ExecuteTipoConsultaAsync(CdTipoConsultaSelecionadoAtual, filtro);
                }
                else if (parameters.ContainsKey("paramBackCancelarAgendSucesso") ||
                         parameters.ContainsKey("paramBackOrigemLogin"))
                    await ExecuteTipoConsultaAsync(CdTipoConsultaSelecionadoAtual, ultimoFiltro);
            }
        }

        public TDCommand<int?> FiltrarTipoConsultaCommand
        {
            // Each read creates a fresh command; its parameter is an EnumTipoConsulta value.
            get => new TDCommand<int?>(async (cdTipoConsulta) => await ExecuteFiltrarTipoConsulta(cdTipoConsulta));
        }

        public TDCommand PopupFiltrosCommand
        {
            get => new TDCommand(async () => await ExecutePopupFiltrosAsync());
        }

		#region AGENDAMENTOS

		public TDCommand<Agendamento> DetalharAgendamentoCommand
        {
            get => new TDCommand<Agendamento>(async (Agendamento agendamento) => await ExecuteDetalharAgendamentoAsync(agendamento));
        }

        public TDCommand PaginarCommand
        {
            get => new TDCommand(async () => await ExecutePaginarAsync());
        }

		#endregion

		#region OPERACOES

		public TDCommand<Operacao> DetalharOperacaoCommand
		{
			get => new TDCommand<Operacao>(async (Operacao operacao) => await ExecuteDetalharOperacaoAsync(operacao));
		}

		public TDCommand PaginarOperacoesCommand
		{
			get => new TDCommand(async () => await ExecutePaginarOperacoesAsync());
		}

		public TDCommand<Operacao> PagTesouroCommand
		{
			get => new TDCommand<Operacao>(async (Operacao operacao) => await ExecutePagTesouro(operacao));
		}

		#endregion

		#region "COMMANDS EXECUTE"

		private async Task ExecuteFiltrarTipoConsulta(int? cdTipoConsulta)
        {
            // Selecting the kind already shown does nothing, keeping the loaded pages and the
            // current filter.
            if (CdTipoConsultaSelecionadoAtual == cdTipoConsulta)
                return;

            _dadosSessao.LimparUltimoFiltroConsulta();

            await ExecuteTipoConsultaAsync(cdTipoConsulta, new FiltroConsulta() { TipoOperacao = ((int)EnumTipoOperacao.TODOS).ToString() });
        }

        private async Task ExecuteTipoConsultaAsync(int? cdTipoConsulta, FiltroConsulta filtro)
        {
            // cdTipoConsulta must carry a value here.
            CdTipoConsultaSelecionadoAtual = cdTipoConsulta.Value;
            // Resetting before the load makes it request page 1, which empties the list it fills.
            numeroPagina = 1;

            // Any code other than Agendamento shows operations.
            if (CdTipoConsultaSelecionadoAtual == (int)EnumTipoConsulta.Agendamento)
            {
                OperacoesVisible = false;
                AgendamentosVisible = true;
                await ExecuteConsultaAgendamentoAsync(filtro);
            }
            else
            {
                OperacoesVisible = true;
                AgendamentosVisible = false;
                await ExecuteConsultaOperacoesAsync(filtro);
            }
        }

        private async Task ExecuteConsultaAgendamentoAsync(FiltroConsulta filtro, bool? origemPaginacao = null)
        {
			await doAsync(async () =>
			{
				// Stored before the request, so later paging and back navigation use this filter
				// even if the request fails.
				ultimoFiltro = filtro;

                // The counter only advances once the request returns.
                int paginaSolicitada = origemPaginacao.GetValueOrDefault() ? numeroPagina + 1 : numeroPagina;

				// Page 1 starts over: the list is emptied and the button stays hidden until the
				// response reports more pages.
				if (paginaSolicitada == 1)
				{
                    ListaAgendamentos.Clear();
                    IsBotaoPaginacaoVisivel = false;
                }

				var response = await _consultarAgendamentoUseCase.ConsultarAgendamento(filtro, paginaSolicitada, null);

				// The alert only informs; the method goes on and still updates the paging state.
				if (response.ListaAgendamento.Count == 0)
				{
					await _pageDialogService.DisplayAlertAsync("DrataDex", "A consulta não retornou nenhum agendamento.", "OK");
				}

				// Example with 3 pages. The first query asks for page 1; 1 < 3 keeps numeroPagina
				// at 1 and shows the button. Paging asks for 2; 2 < 3 stores 2. Paging asks for 3;
				// 3 < 3 is false, so numeroPagina returns to 1 and the button hides. A null
				// Paginacao makes the lifted comparison false and takes the same reset path.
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

                foreach(var agendamento in response.ListaAgendamento)
                {
                    // Items the list already contains are skipped, so a repeated page adds no
                    // duplicates; equality is whatever Agendamento defines.
                    if (!ListaAgendamentos.Contains(agendamento))
                        ListaAgendamentos.Add(agendamento);
                }                
            });
        }

        private async Task ExecuteConsultaOperacoesAsync(FiltroConsulta filtro, bool? origemPaginacao = null)
        {
			await doAsync(async () =>
			{
				ultimoFiltro = filtro;

                // The counter only advances once the request returns.
                int paginaSolicitada = origemPaginacao.GetValueOrDefault() ? numeroPagina + 1 : numeroPagina;

                // A paging request does not clear what is shown.
                TrataPrimeiraPagina(paginaSolicitada);

				if (string.IsNullOrEmpty(filtro.TipoOperacao) || filtro.TipoOperacao.Equals(((int)EnumTipoOperacao.TODOS).ToString()))
				{
					filtro.TipoOperacao = ((int)EnumTipoOperacao.INVESTIMENTO).ToString();
				}

				var response = await _consultarOperacoesUseCase.ConsultarOperacoes(filtro, paginaSolicitada, null);

				if (response.ListaOperacoes.Count == 0)
				{
					await _pageDialogService.DisplayAlertAsync("DrataDex", "A consulta não retornou nenhuma operação.", "OK");
				}

                // Applies the same page rules as for schedules (see the 3-page example above),
                // here driving IsBotaoPaginacaoOperacaoVisivel.
                TrataBotaoPaginacao(response, paginaSolicitada);

                // As with schedules, operations already in the list are not added again.
                foreach (var operacao in response.ListaOperacoes)
                {
                    if (!ListaOperacoes.Contains(operacao))
                        ListaOperacoes.Add(operacao);
                }                
            });
        }

        private void TrataPrimeiraPagina(int pagina)
        {
            if (pagina == 1)
            {
                ListaOperacoes.Clear();
                IsBotaoPaginacaoOperacaoVisivel = false;
            }
        }

        private void TrataBotaoPaginacao(Models.Servicos.OperationGetResponse response, int pagina)
        {
            if (pagina < response.Paginacao?.NumeroTotalDePaginas)
            {
                numeroPagina = pagina;
                IsBotaoPaginacaoOperacaoVisivel = true;
            }
            else
            {
                numeroPagina = 1;
                IsBotaoPaginacaoOperacaoVisivel = false;
            }
        }               

		private async Task ExecutePaginarAsync()
		{
            // Requests numeroPagina + 1 with the last filter, so it relies on an earlier query
            // having set ultimoFiltro.
            await ExecuteConsultaAgendamentoAsync(ultimoFiltro, true);
		}

		private async Task ExecutePaginarOperacoesAsync()
		{
			await ExecuteConsultaOperacoesAsync(ultimoFiltro, true);
		}

		private async Task ExecutePopupFiltrosAsync()
        {
            // Tells the filter page which kind is on screen; Agendamento is sent whenever the
            // flags are not exactly operations-only.
            INavigationParameters parans = new NavigationParameters
            {
                { "OrigemNavegacao",  OperacoesVisible && !AgendamentosVisible ? EnumOrigemNavegacao.Operacao : EnumOrigemNavegacao.Agendamento }
            };
            await _navigationService.NavigateAsync("ConsultaFiltroPage", parans);
        }

        private async Task ExecuteDetalharAgendamentoAsync(Agendamento agendamento) 
        {
            // The detail page receives the type code, protocol number and protocol situation of
            // the tapped item.
            INavigationParameters parans = new NavigationParameters
            {
                { "paramDetalheAgendamentoTipo", agendamento.CodigoTipo },
                { "paramDetalheAgendamentoProtocolo",  agendamento.Protocolo.NumeroProtocolo },
                { "paramSituacaoProtocolo", agendamento.SituacaoProtocolo }
            };
            await _navigationService.NavigateAsync("ConsultaDetalheAgendamentoPage", parans);
        }

        private async Task ExecuteDetalharOperacaoAsync(Operacao operacao)
        {
            INavigationParameters parans = new NavigationParameters
            {
                { "paramDetalhesOperacaoTipoOperacao", operacao.TipoOperacao.Codigo },
                { "paramDetalhesOperacaoNumeroProtocolo",  operacao.NumeroProtocolo }
            };
            await _navigationService.NavigateAsync("ConsultaDetalheOperacaoPage", parans);
        }

        private async Task ExecutePagTesouro(Operacao operacao)
        {
			await doAsync(async () =>
			{
				var urlRetornoLogin = "dratadex://retornologinunico";
				// The use case receives the operation's protocol number and the return link, and
				// its result is handed to the web view page as its URL.
				var urlResponse = await _pagTesouroRequestUseCase.PagTesouroRequestPaymentRequest(operacao.NumeroProtocolo, urlRetornoLogin);
				var parans = new NavigationParameters
				{
					{ "paramUrlPagTesouro", urlResponse }
				};

				await _navigationService.NavigateAsync("WebViewPagTesouroPage", parans);
			});
        }

        #endregion
    }
}
