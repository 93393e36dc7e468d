/*
 * Drives a cart screen for redeeming bonds. On a new navigation it fills the cart in one of two
 * ways: from a single income-plan title, or from the session cart matched against bond data
 * fetched online or stored offline, filtered by the chosen financial institution. Each cart title
 * gets this view model's commands, so its per-title value edits call back here to adjust, validate
 * and re-total amounts. Advancing checks every rule, then either asks the tax calculation use case
 * for a quote and opens a summary page chosen by redemption type and market state, or sends the
 * user to login first.
 */
using Newtonsoft.Json;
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
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Resgatar.Views.ViewModel
{
    public class ResgatarCarrinhoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Selected institution; null means no institution filter, and it also hides the per-title
        /// redemption fields and skips the scheduling permission check.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        private bool _indAgendar;
        /// <summary>
        /// 0 means redeem today and 1 means schedule, as the assignments below treat it.
        /// </summary>
        private int _tipoResgate;
        private bool _isExibirSelecaoData;
        private bool _carrinhoVazio;
        /// <summary>
        /// Index 1 of the date-type picker stands for scheduling; other indexes leave scheduling
        /// off.
        /// </summary>
        private int _itemPickerTipoDataSelectedIndex;
        private string _dataAgendamentoResgateSelecionada;
        private bool _isAgendamentoSelecionado;
        private bool _isLogado;
        private string _valorTotalResgatar;

        private readonly IGetTitulosUseCase _getTitulosUseCase;
        private readonly IGetDatasAgendamentoUseCase _getDatasAgendamentoUseCase;
        private readonly IPostCalcularTaxasUseCase _postCalcularTaxasUseCase;
        private readonly IDadosSessao _dadosSessao;
        private readonly IGetTitulosRendaMaisUseCase _getTitulosRendaMaisUseCase;

        public string InstituicaoFinanceiraNome
        {
            get { return _instituicaoFinanceiraNome; }
            set { SetProperty(ref _instituicaoFinanceiraNome, value); }
        }

        public ObservableCollection<TituloDisponivel> ListaTitulosCarrinho { get; }
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; }
        public ObservableCollection<string> ListaDatasAgendamentoResgate { get; }

        public bool IndAgendar
        {
            get { return _indAgendar; }
            set { SetProperty(ref _indAgendar, value); }
        }

        public int TipoResgate
        {
            get { return _tipoResgate; }
            set { SetProperty(ref _tipoResgate, value); }
        }

        public bool IsExibirSelecaoData
        {
            get { return _isExibirSelecaoData; }
            set { SetProperty(ref _isExibirSelecaoData, value); }
        }

        public bool CarrinhoVazio
        {
            get { return _carrinhoVazio; }
            set { SetProperty(ref _carrinhoVazio, value); }
        }

        public int ItemPickerTipoDataSelectedIndex
        {
            get { return _itemPickerTipoDataSelectedIndex; }
            set { SetProperty(ref _itemPickerTipoDataSelectedIndex, value); }
        }

        public string DataAgendamentoResgateSelecionada
        {
            get { return _dataAgendamentoResgateSelecionada; }
            set { SetProperty(ref _dataAgendamentoResgateSelecionada, value); }
        }

        public bool IsAgendamentoSelecionado
        {
            get => _isAgendamentoSelecionado;
            set { SetProperty(ref _isAgendamentoSelecionado, value); }
        }

        public bool IsLogado
        {
            // Reads the session on every get, so the backing field only serves to raise change
            // notifications through SetProperty.
            get => _dadosSessao.IsLogado();
            set { SetProperty(ref _isLogado, value); }
        }

        public string ValorTotalResgatar
        {
            get { return _valorTotalResgatar; }
            set { SetProperty(ref _valorTotalResgatar, value); }
        }

        /// <summary>
        /// Every command property builds a new TDCommand on each get. A title keeps whichever
        /// instance it was handed when it was wired up. The generic commands receive the cart entry
        /// and pass on only its inner Titulo.
        /// </summary>
        public TDCommand<TituloDisponivel> DiminuirQuantidadeCommand => new TDCommand<TituloDisponivel>(async (titulo) =>
        {
            await ExecuteDiminuirQuantidade(titulo.Titulo);
        });

        public TDCommand<TituloDisponivel> AumentarQuantidadeCommand => new TDCommand<TituloDisponivel>(async (titulo) =>
        {
            await ExecuteAumentarQuantidadeAsync(titulo.Titulo);
        });

        public TDCommand AtualizarValorTotalCommand => new TDCommand(() =>
        {
            AtualizarValorTotal();
        });

        public TDCommand AdicionarMaisTitulosCommand => new TDCommand(async () =>
        {
            await ExecuteAdicionarMaisTitulos();
        });

        public TDCommand<TituloDisponivel> SelecionaResgateTotalCommand => new TDCommand<TituloDisponivel>(async (titulo) =>
        {
            await ExecuteSelecaoResgateTotal(titulo.Titulo);
        });

        public TDCommand SelectedIndexChangedTipoDataCommand => new TDCommand(async () =>
        {
            await ExecuteSelecaoPickerTipoDataAsync();
        });

        public TDCommand SelectTipoResgateCommand => new TDCommand(async () =>
        {
            await ExecuteSelecionarTipoResgate();
        });

        public TDCommand AvancarCommand => new TDCommand(async () =>
        {
            await ExecuteAvancarAsync();
        });

        public TDCommand<TituloDisponivel> RemoverItemCarrinhoCommand => new TDCommand<TituloDisponivel>(async (titulo) =>
        {
            await RemoverItemCarrinho(titulo);
        });

        public TDCommand<Titulo> ValidarValorInformadoCommand => new TDCommand<Titulo>((titulo) =>
        {
            ExecuteValidaValorInformado(titulo);
        });

        public TDCommand<Titulo> AjustarValorInformadoCommand => new TDCommand<Titulo>((titulo) =>
        {
            ExecuteAjustarValorInformado(titulo);
        });

        public ResgatarCarrinhoViewModel(
            IGetTitulosUseCase getTitulosUseCase,
            IGetDatasAgendamentoUseCase getDatasAgendamentoUseCase,
            IPostCalcularTaxasUseCase postCalcularTaxasUseCase,
            IGetTitulosRendaMaisUseCase getTitulosRendaMaisUseCase,
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IPageDialogService pageDialogService,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosUseCase = getTitulosUseCase;
            _getDatasAgendamentoUseCase = getDatasAgendamentoUseCase;
            _postCalcularTaxasUseCase = postCalcularTaxasUseCase;
            _dadosSessao = dadosSessao;
            _getTitulosRendaMaisUseCase = getTitulosRendaMaisUseCase;
            CarrinhoVazio = false;

            // The collections are created once and exposed get-only, so later refreshes use Clear
            // and Add on the same instances that the view is bound to.
            ListaTitulosCarrinho = new ObservableCollection<TituloDisponivel>();
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();
            ListaDatasAgendamentoResgate = new ObservableCollection<string>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Only NavigationMode.New loads data, so coming back from a later page keeps the cart and
        /// the typed values as they were.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // An income-plan entry carries an institution code as a string and a title code as
                // an int. The institution is looked up among the logged user's institutions and
                // the first match is used.
                if (parameters.ContainsKey("paramCodTituloRendaMaisInicial"))
                {
                    List<InstituicaoFinanceira> listaInstituicao = _dadosSessao
                        .ObterUsuarioLogado().ListaInstituicaoFinanceira
                        .Where( a => a.Codigo == int.Parse((string)parameters["paramCodInstituicaoRendaMaisInicial"]))
                        .ToList();

                    InstituicaoFinanceira = listaInstituicao[0];
                    InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;

                    await BuscaDadosTituloRendaMais((int)parameters["paramCodTituloRendaMaisInicial"]);
                }
                else
                {
                    // The normal entry receives the institution object directly and rebuilds the
                    // cart from the session.
                    IsAgendamentoSelecionado = false;

                    InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                    InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;

                    await AtualizarListaTitulosCarrinhoAsync();
                }
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back
                     && parameters.ContainsKey("paramBackOrigemLogin"))
            {
                await _navigationService.GoBackAsync();
            }

            // Assigning the session flag pushes a change notification when it differs from the
            // stored field.
            IsLogado = _dadosSessao.IsLogado();
        }

        /// <summary>
        /// Rounds a typed amount to a multiple of the title's minimum redemption value. Blank text
        /// and amounts below one minimum are left alone. Example: "150,00" with a minimum of 50
        /// gives a ratio of 3, which is whole, so the result is 150 again. A ratio such as 3.2 is
        /// not floored, so the product equals the typed value.
        /// </summary>
        private void ExecuteAjustarValorInformado(Titulo titulo)
        {
            if (string.IsNullOrWhiteSpace(titulo.ValorOperacaoInformadoCarrinho))
                return;

            var valor = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) / titulo.ValorMinimoResgatar;

            if (valor < 1) return;

            if (valor % 1 == 0) valor = Math.Floor(valor);

            var valorAjustado = titulo.ValorMinimoResgatar * valor;

            // The text is written back only when the N2 form differs, so an unchanged value does
            // not raise another property change.
            if (titulo.ValorOperacaoInformadoCarrinho == valorAjustado.ToString("N2"))
                return;

            titulo.ValorOperacaoInformadoCarrinho = valorAjustado.ToString("N2");
        }

        /// <summary>
        /// Clears the error when the text is empty, when no available amount is known (zero or
        /// less), or when the amount fits within the available value. Otherwise it sets the label
        /// and the flag. Example: typing "500,00" against 400 available shows the message.
        /// </summary>
        private void ExecuteValidaValorInformado(Titulo titulo)
        {
            if (string.IsNullOrEmpty(titulo.ValorOperacaoInformadoCarrinho)
                || titulo.ValorDisponivelResgateFiltrado <= 0
                || UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) <= titulo.ValorDisponivelResgateFiltrado)
            {
                titulo.TextoLabelValorInvalido = string.Empty;
                titulo.IsValorMaiorQueDisponivel = false;
                return;
            }

            titulo.TextoLabelValorInvalido = "Valor informado maior que o valor disponível";
            titulo.IsValorMaiorQueDisponivel = true;
        }

        /// <summary>
        /// Rebuilds the cart from the session list. With an active connection it uses live bond
        /// data, otherwise the stored offline list. The total label is reset to zero afterwards,
        /// because BuscaValoresParaResgatarNaSessao also zeroes each online title's amount.
        /// </summary>
        private async Task AtualizarListaTitulosCarrinhoAsync()
        {            
            await doAsync(async () =>
            {
                ListaTitulosCarrinho.Clear();

                var listaTitulosCarrinho = _dadosSessao
                    .ObtemTitulosCarrinhoResgatar();

                var temConexaoInternetAtiva = UtilConexao
                    .ConexaoInternetAtiva(DadosSettings);

                if (temConexaoInternetAtiva)
                {
                    await BuscaDadosServicoB3Async(listaTitulosCarrinho);
                }
                else
                {
                    BuscaDadosOffline(listaTitulosCarrinho);
                }

                ValorTotalResgatar = "R$ 0,00";
            });
        }

        /// <summary>
        /// Matches session cart entries to the stored offline titles of the redeem transaction by
        /// code. Each match swaps in the offline Titulo, wires the commands and adds the entry.
        /// </summary>
        private void BuscaDadosOffline(
            List<TituloDisponivel> listaTitulosCarrinho
        )
        {
            List<Titulo> listaTitulos = DadosSettings.ObterListaTitulosOffline(TipoTransacao.RESGATAR, (int)GetTitulosModalidadesEnum.Todas);

            foreach (var tituloDisponivel in listaTitulosCarrinho)
            {
                foreach (var titulo in listaTitulos)
                {
                    if (tituloDisponivel.Titulo.Codigo == titulo.Codigo)
                    {
                        tituloDisponivel.Titulo.IndexadorTitulo = new Indexador()
                        {
                            Codigo = titulo.CdTipoTitulo,
                            Nome = Indexador.ObtemNomePadrao(titulo.CdTipoTitulo)
                        };
                        // Replaces the entry's title object, so the command wiring below is
                        // applied to the offline instance.
                        tituloDisponivel.Titulo = titulo;

                        tituloDisponivel.Titulo.AtualizarValor = AtualizarValorTotalCommand;
                        tituloDisponivel.Titulo.AjustaValorInformado = AjustarValorInformadoCommand;
                        tituloDisponivel.Titulo.ValidarValorInformado = ValidarValorInformadoCommand;
                        ListaTitulosCarrinho.Add(tituloDisponivel);
                    }
                }
            }
        }


        /// <summary>
        /// Fetches all modalities, keeps only titles that list the selected institution, and then
        /// keeps only those whose code is in the session cart. Codes are compared through their
        /// string forms.
        /// </summary>
        private async Task BuscaDadosServicoB3Async(
            List<TituloDisponivel> listaTitulosCarrinho
        )
        {
            var response = await _getTitulosUseCase.GetTitulos(
                modalidade: GetTitulosModalidadesEnum.Todas
            );

            var tituloDisponiveisFiltrados = FiltrarTitulosPorInstituicao(response);

            foreach (TituloDisponivel tituloDisponivelFiltrado in tituloDisponiveisFiltrados)
            {
                if (listaTitulosCarrinho.Any(t => t.Titulo.Codigo.ToString() == tituloDisponivelFiltrado.Titulo.Codigo.ToString()))
                {
                    // FiltrarTitulosPorInstituicao kept only titles whose institution list
                    // contains this code, so First finds a match here.
                    if (InstituicaoFinanceira != null)
                    {
                        tituloDisponivelFiltrado.Titulo.ValorDisponivelResgateFiltrado = tituloDisponivelFiltrado.ListaInstituicaoFinanceira
                            .First(i => i.Codigo == InstituicaoFinanceira.Codigo)
                            .InstituicaoFinanceiraValorResgate.ValorBrutoDisponivelResgateNaInstituicao;
                    }
                    else
                    {
                        tituloDisponivelFiltrado.Titulo.ValorDisponivelResgateFiltrado = tituloDisponivelFiltrado.TotalValorBrutoDisponivelResgate;
                    }

                    // Wiring these commands lets each title's own editing events reach
                    // AtualizarValorTotal, ExecuteAjustarValorInformado and
                    // ExecuteValidaValorInformado.
                    tituloDisponivelFiltrado.Titulo.AtualizarValor = AtualizarValorTotalCommand;
                    tituloDisponivelFiltrado.Titulo.AjustaValorInformado = AjustarValorInformadoCommand;
                    tituloDisponivelFiltrado.Titulo.ValidarValorInformado = ValidarValorInformadoCommand;
                    AdicionaTituloLista(tituloDisponivelFiltrado);
                }
            }
            // Runs after the loop so every added title starts with "0,00".
            BuscaValoresParaResgatarNaSessao();
        }

        /// <summary>
        /// Loads the single title opened from the income plan. An unavailable title triggers an
        /// alert and a back navigation, and the loop stops. A found, available title gets its
        /// available amount set, gets the commands wired and is added to the cart.
        /// </summary>
        private async Task BuscaDadosTituloRendaMais(int CodigoTitulo)
        {
            await doAsync(async () =>
            {
                var response = await _getTitulosRendaMaisUseCase
                    .GetTitulos(GetTitulosModalidadesEnum.Todas);

                foreach (var tituloDisponivel in response.ListaTitulosDisponiveis)
                {
                    if (CodigoTitulo == tituloDisponivel.Titulo.Codigo)
                    {
                        if (!tituloDisponivel.IsDisponivelResgate)
                        {
                            await _pageDialogService.DisplayAlertAsync("DrataDex",
                                $"No momento, o título {tituloDisponivel.Titulo.Nome} está indisponível para resgate.", "OK");

                            await _navigationService.GoBackAsync();

                            break;
                        }

                        // Unlike the online cart path, this lookup is not pre-filtered, so the
                        // institution must appear in the title's list for First to find it.
                        if (InstituicaoFinanceira != null)
                        {
                            tituloDisponivel.Titulo.ValorDisponivelResgateFiltrado =
                                tituloDisponivel.ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceira.Codigo).InstituicaoFinanceiraValorResgate.ValorBrutoDisponivelResgateNaInstituicao;
                        }
                        else
                        {
                            tituloDisponivel.Titulo.ValorDisponivelResgateFiltrado = tituloDisponivel.TotalValorBrutoDisponivelResgate;
                        }

                        tituloDisponivel.Titulo.AtualizarValor = AtualizarValorTotalCommand;
                        tituloDisponivel.Titulo.AjustaValorInformado = AjustarValorInformadoCommand;
                        tituloDisponivel.Titulo.ValidarValorInformado = ValidarValorInformadoCommand;
                        AdicionaTituloLista(tituloDisponivel);
                    }
                }

                // Runs even after the unavailable branch has broken out of the loop, resetting
                // whatever entries the cart already holds.
                BuscaValoresParaResgatarNaSessao();
            });
        }
        private void AdicionaTituloLista(TituloDisponivel tituloDisponivel)
        {
            // Redemption input fields are shown only when an institution is selected.
            tituloDisponivel.Titulo.IsExibirCamposResgate = InstituicaoFinanceira != null;
            ListaTitulosCarrinho.Add(tituloDisponivel);
        }

        /// <summary>
        /// Despite its name, reads nothing from the session. It sets every cart title's typed
        /// amount to "0,00".
        /// </summary>
        private void BuscaValoresParaResgatarNaSessao()
        {
            foreach (TituloDisponivel tituloDisponivel in ListaTitulosCarrinho)
            {
                tituloDisponivel.Titulo.ValorOperacaoInformadoCarrinho = $"0,00";
            }
        }

        /// <summary>
        /// When an institution is set, returns only the titles whose non-null institution list
        /// contains its code. Titles with a null list are dropped. With no institution, every
        /// returned title is kept.
        /// </summary>
        private List<TituloDisponivel> FiltrarTitulosPorInstituicao(TreasuryBondsInfoResponse response)
        {        
            List<TituloDisponivel> listaTitulos = new List<TituloDisponivel>();

            if (InstituicaoFinanceira != null)
            {
                listaTitulos.Clear();
                foreach (TituloDisponivel tituloDisponivel in response.ListaTitulosDisponiveis)
                {
                    if(tituloDisponivel.ListaInstituicaoFinanceira != null)
                    {
                        if (tituloDisponivel.ListaInstituicaoFinanceira.Exists(
                            i => i.Codigo == InstituicaoFinanceira.Codigo))
                        {
                            listaTitulos.Add(tituloDisponivel);
                        }
                    } 
                }
            }
            else
            {
                listaTitulos.AddRange(response.ListaTitulosDisponiveis);
            }

            return listaTitulos;
        }
        /// <summary>
        /// Toggles full redemption for one title. Turning it on fills the amount with the whole
        /// available value and clears the error text. Turning it off resets the amount to "0,00".
        /// </summary>
        private async Task ExecuteSelecaoResgateTotal(Titulo titulo)
        {
            // The busy flag stays set during the 600 ms delay below, so repeated taps in that
            // window return here without toggling again.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            if (titulo != null && !titulo.IsResgateTotal)
            {
                titulo.IsResgateTotal = true;

                titulo.ValorOperacaoInformadoCarrinho = UtilFormatacao
                    .FormataNumeroSemMoeda(valor: titulo.ValorDisponivelResgateFiltrado);
                titulo.TextoLabelValorInvalido = string.Empty;
            }
            else if (titulo != null)
            {
                titulo.IsResgateTotal = false;
                titulo.ValorOperacaoInformadoCarrinho = $"0,00";
            }

            await Task.Delay(600);

            IsBusy = false;
        }

        /// <summary>
        /// Loads the dates on which a scheduled redemption is allowed into the picker list.
        /// </summary>
        private async Task CarregarListaDatasAgendamentoResgateAsync()
        {            
            await doAsync(async () =>
            {
                RedemptionAvailableDatesResponse response = await _getDatasAgendamentoUseCase
                    .GetListaDatasAgendamentoResgate();

                // On a failed call the screen falls back to redeeming today, and the previous date
                // list is left as it was.
                if (!response.SucessoChamadaHTTP)
                {
                    IsAgendamentoSelecionado = false;
                    TipoResgate = 0; //hoje
                    return;
                }

                // Clearing before the loop keeps a second load from duplicating the dates.
                ListaDatasAgendamentoResgate.Clear();

                foreach (DataResgate dataResgate in response.ListaDatasResgate)
                {
                    ListaDatasAgendamentoResgate.Add(dataResgate.DataResgateFormatada);
                }
            });
        }

        /// <summary>
        /// Leaving index 1 turns scheduling off. Choosing it turns scheduling on only when
        /// permission is granted, and only then are the dates loaded.
        /// </summary>
        private async Task ExecuteSelecaoPickerTipoDataAsync()
        {
            IsAgendamentoSelecionado = false;
            if (ItemPickerTipoDataSelectedIndex == 1)//agendar data de resgate
            {
                IsAgendamentoSelecionado = await PossuiPermissaoAgendamentoAsync();

                if (IsAgendamentoSelecionado)
                {
                    await CarregarListaDatasAgendamentoResgateAsync();
                }
            }
        }

        /// <summary>
        /// Returns false only when every condition holds (user logged in, institution set, type 1)
        /// and the user's matching institution has scheduled redemption disabled. In that case it
        /// also reverts to the redeem-today type. In every other case it returns true, including
        /// when the user is logged out or no institution is set.
        /// </summary>
        private async Task<bool> PossuiPermissaoAgendamentoAsync()
        {
            if (_dadosSessao.IsLogado() && InstituicaoFinanceira != null && TipoResgate == 1)
            {
                InstituicaoFinanceira instituicaoFinanceiraUsuario = _dadosSessao
                    .ObterUsuarioLogado()
                    .ListaInstituicaoFinanceira
                    .First(i => i.Codigo == InstituicaoFinanceira.Codigo);

                if (instituicaoFinanceiraUsuario != null && !instituicaoFinanceiraUsuario.DadosOperacaoInstituicao.HabilitadoAgendamentoResgate) //Operação para resgate não habilitada.
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex",
                        $"A instituição financeira selecionada não permite o agendamento para resgate.", "OK");
                    TipoResgate = 0;
                    IsAgendamentoSelecionado = false;

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the cart in a fixed order and stops at the first failure, shows one alert and
        /// returns false. The order is: empty cart, a blank or "0,00" amount, an amount above the
        /// available value, the schedule date, amounts below the minimum, and finally a blank
        /// schedule date.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            // The parse result is not checked. On failure dataAgendamento keeps default(DateTime).
            DateTime.TryParseExact(
                DataAgendamentoResgateSelecionada,
                "dd/MM/yyyy",
                CultureInfo.GetCultureInfo("pt-BR"),
                DateTimeStyles.None,
                out var dataAgendamento
            );

            if (ListaTitulosCarrinho.Count == 0)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Nenhum Título adicionado ao carrinho.", "OK");
                return false;
            }

            if (ListaTitulosCarrinho.Any(t => string.IsNullOrEmpty(t.Titulo.ValorOperacaoInformadoCarrinho)
                                              || t.Titulo.ValorOperacaoInformadoCarrinho.Equals("0,00")))
            {
                await _pageDialogService.DisplayAlertAsync(
                    "DrataDex",
                    "É obrigatório o preenchimento do valor para resgate de todos os títulos.",
                    "OK"
                );
                return false;
            }

            // Checks each title's parsed amount against its own available value. Example: 120
            // typed against 100 available fails.
            if (ListaTitulosCarrinho.Any(t => UtilFormatacao
                .StringDecimalToDouble(t.Titulo.ValorOperacaoInformadoCarrinho) > t.Titulo.ValorDisponivelResgateFiltrado)
            )
            {
                await _pageDialogService.DisplayAlertAsync(
                    "DrataDex",
                    "O valor de resgate deve ser no máximo igual ao valor disponível para cada título.",
                    "OK"
                );
                return false;
            }

            // An unparsed date keeps default(DateTime), which is not after now, so an unreadable
            // date fails this check as well as a past one or today.
            if (TipoResgate == 1 )
            {
                if (DataAgendamentoResgateSelecionada == null 
                    || UtilData.IsData1MenorIgualData2(dataAgendamento, DateTime.Now))
                {
                    await _pageDialogService.DisplayAlertAsync(
                        "DrataDex",
                        "A data da primeira aplicação é obrigatória e deve ser maior que a data de hoje.",
                        "OK");
                    return false;
                }
            }

            // Lists every title below its minimum in one alert, each followed by a blank line.
            // Example: 20 typed against a minimum of 30 names that title with its formatted
            // minimum.
            if (ListaTitulosCarrinho.Any(t => UtilFormatacao
                .StringDecimalToDouble(t.Titulo.ValorOperacaoInformadoCarrinho) < t.Titulo.ValorMinimoResgatar)
            )
            {
                var msg = string.Empty;
                foreach (var titulo in ListaTitulosCarrinho)
                {
                    if (UtilFormatacao
                        .StringDecimalToDouble(titulo.Titulo.ValorOperacaoInformadoCarrinho) < titulo.Titulo.ValorMinimoResgatar)
                    {
                        msg += $"O valor de resgate do título {titulo.Titulo.Nome} é inferior ao valor mínimo permitido, " +
                               $"de {titulo.Titulo.ValorMinimoResgatarFormatado} \r\n\r\n";
                    }
                }

                await _pageDialogService.DisplayAlertAsync("DrataDex", msg, "OK");
                return false;
            }

            if (TipoResgate == 1 && string.IsNullOrEmpty(DataAgendamentoResgateSelecionada))
            {
                await _pageDialogService.DisplayAlertAsync(
                    "DrataDex",
                    "É obrigatório o preenchimento da data de agendamento.",
                    "OK"
                );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends every cart Titulo to the tax calculation for the redeem channel and the selected
        /// institution's code. The response and the redemption type then decide which summary page
        /// opens.
        /// </summary>
        private async Task NavegarResumoAsync()
        {
            await doAsync(async () =>
            {
                NavigationParameters parametros = new NavigationParameters();
                var titulos = new List<Titulo>();
                foreach (TituloDisponivel titulo in ListaTitulosCarrinho)
                {
                    titulos.Add(titulo.Titulo);
                }
                OperationValueAndTaxCalculationResponse operationValueAndTaxCalculationResponse = await _postCalcularTaxasUseCase
                    .PostCalcularTaxas(
                        canal: TipoTransacao.RESGATAR,
                        instituicao: InstituicaoFinanceira.Codigo,
                        titulos: titulos
                    );
                // For redeem-today, market situations 2 and 3 only show the returned description
                // and do not navigate.
                if (TipoResgate == 0)
                {
                    if (operationValueAndTaxCalculationResponse.Mercado.Situacao == 3
                        || operationValueAndTaxCalculationResponse.Mercado.Situacao == 2)
                    {
                        await _pageDialogService.DisplayAlertAsync("DrataDex", operationValueAndTaxCalculationResponse.Mercado.DescricaoSituacao, "OK");
                    }
                    else
                    {
                        // A closed market opens the after-hours page, with the closing time used
                        // as the execution date plus the titles and institution. Any other
                        // situation opens the today page with just the response and institution.
                        if (operationValueAndTaxCalculationResponse.Mercado.Situacao == (int)SituacaoMercado.MercadoEncerrado)
                        {
                            parametros.Add("agendamentoUnicoData", operationValueAndTaxCalculationResponse.Mercado.DataHoraFechamento);
                            parametros.Add("operationValueAndTaxCalculationResponse", operationValueAndTaxCalculationResponse);
                            parametros.Add("paramListaTitulosCarrinho", titulos);
                            parametros.Add("instituicaoFinanceira", InstituicaoFinanceira);
                            await _navigationService.NavigateAsync("ResgatarResumoHojeApos18Page", parametros);
                        }
                        else
                        {
                            parametros.Add("operationValueAndTaxCalculationResponse", operationValueAndTaxCalculationResponse);
                            parametros.Add("instituicaoFinanceira", InstituicaoFinanceira);
                            await _navigationService.NavigateAsync("ResgatarResumoHojePage", parametros);
                        }
                    }
                }
                else if (TipoResgate == 1)
                {
                    parametros.Add("agendamentoUnicoData", DataAgendamentoResgateSelecionada);
                    parametros.Add("operationValueAndTaxCalculationResponse", operationValueAndTaxCalculationResponse);
                    parametros.Add("paramListaTitulosCarrinho", titulos);
                    parametros.Add("instituicaoFinanceira", InstituicaoFinanceira);
                    await _navigationService.NavigateAsync(
                        "ResgatarResumoAgendamentoPage",
                        parametros
                    );
                }
            });
        }
        /// <summary>
        /// Validation runs before the login check, so a logged-out user is sent to login only with
        /// a cart that passes validation. The login page receives this page's name as the
        /// destination after login.
        /// </summary>
        private async Task ExecuteAvancarAsync()
        {
            if (!await ValidaInformacoesAsync())
            {
                return;
            }

            if (_dadosSessao.IsLogado())
            {
                await NavegarResumoAsync();
            }
            else
            {
                NavigationParameters parametros = new NavigationParameters();
                parametros.Add("paramTelaDestinoAposLogin", "ResgatarCarrinhoPage");
                await _navigationService.NavigateAsync(ObtemTelaLogin(), parametros);
            }
        }

        /// <summary>
        /// Type 1 turns scheduling on only if permission is granted, and loads the dates in that
        /// case. Otherwise scheduling is reverted. Any other type resets the date picker to its
        /// first item and clears the scheduling flag.
        /// </summary>
        private async Task ExecuteSelecionarTipoResgate()
        {
            IsAgendamentoSelecionado = false;
            if (TipoResgate == 1) //agendar data de resgate
            {
                IndAgendar = true;
                IsAgendamentoSelecionado = await PossuiPermissaoAgendamentoAsync();

                if (IsAgendamentoSelecionado)
                {
                    await CarregarListaDatasAgendamentoResgateAsync();
                }
                else
                {
                    IndAgendar = false;
                    IsAgendamentoSelecionado = false;
                }
            }
            else
            {
                ItemPickerTipoDataSelectedIndex = 0;
                IndAgendar = false;
            }
        }

        /// <summary>
        /// Subtracts one minimum from the typed amount, unless the amount is already zero. Example:
        /// "100,00" with a minimum of 30 becomes 70 formatted with N2.
        /// </summary>
        private async Task ExecuteDiminuirQuantidade(Titulo titulo)
        {
            var valor = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho);
            if (valor == 0)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex",
                    $"Não é possível selecionar um valor menor do que o mínimo para este título.", "OK");
                return;
            }

            valor -= titulo.ValorMinimoResgatar;
            titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
        }

        /// <summary>
        /// Adds one minimum but caps the result at the available value. An amount already at or
        /// above the available value triggers an alert instead. Example: 60 typed with a minimum of
        /// 50 and 95 available gives 110, so the field becomes 95 formatted with N2.
        /// </summary>
        private async Task ExecuteAumentarQuantidadeAsync(Titulo titulo)
        {
            var valor = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho);
            if (valor >= titulo.ValorDisponivelResgateFiltrado)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex",
                    $"O valor máximo para resgate é de {titulo.ValorDisponivelResgateFiltradoFormatado}", "OK");
                return;
            }

            valor += titulo.ValorMinimoResgatar;

            if (titulo.ValorDisponivelResgateFiltrado < valor)
                titulo.ValorOperacaoInformadoCarrinho = titulo.ValorDisponivelResgateFiltrado.ToString("N2");
            else
                titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
        }

        /// <summary>
        /// Adding more titles simply returns to the previous page.
        /// </summary>
        private async Task ExecuteAdicionarMaisTitulos()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// After the user confirms, removes the entry from both the screen list and the session
        /// cart so that a later rebuild does not bring it back.
        /// </summary>
        private async Task RemoverItemCarrinho(TituloDisponivel tituloDisponivel)
        {
            if (!await _pageDialogService.DisplayAlertAsync(
                "Remover título?",
                "Deseja remover o título " + tituloDisponivel.Titulo.Nome + " do carrinho?",
                "Sim",
                "Não"))
            {
                return;
            }

            ListaTitulosCarrinho.Remove(tituloDisponivel);
            _dadosSessao.RemoverTituloCarrinhoResgatar(tituloDisponivel);

            // The empty flag is only ever set to true here and is not cleared when titles are
            // added back.
            if (ListaTitulosCarrinho.Count == 0)
            {
                CarrinhoVazio = true;
            }

            AtualizarValorTotal();
        }

        /// <summary>
        /// Sums every cart title's parsed typed amount and shows the sum as currency. Example:
        /// "100,00" plus "50,00" is shown as a 150 currency value.
        /// </summary>
        private void AtualizarValorTotal()
        {
            ValorTotalResgatar =
                UtilFormatacao.FormataNumeroComMoeda(
                    valor: ListaTitulosCarrinho.Sum(t => UtilFormatacao
                        .StringDecimalToDouble(t.Titulo.ValorOperacaoInformadoCarrinho))
                );
        }
    }
}
