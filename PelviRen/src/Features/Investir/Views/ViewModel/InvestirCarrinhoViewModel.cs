/*
 * Backs the investment cart screen: it rebuilds the cart from the title codes kept in
 * DadosSettings, using the live secondary-market title list when online and a cached list offline,
 * and restores each title's typed amount from the session. Users can change a title's amount in
 * steps of its minimum investment, type an amount, remove titles, and pick an institution, an
 * investment type and a date option. Entered amounts go back into the session whenever the page is
 * left by back navigation or by advancing. Advancing runs the validation chain first, then opens a
 * summary page chosen from the investment type and date option, or the login page when no user is
 * logged in.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Investir.Views.Page;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    public class InvestirCarrinhoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Name of the title sent by the simulator/orientador flow; it is kept so that a Back
        /// navigation that carries paramBackOrigemLogin can rebuild the same one-title cart.
        /// </summary>
        private string nomeTituloOrigemOriSim;

        /// <summary>
        /// Index chosen in the date-option picker; -1 means nothing is chosen, and the validation
        /// and navigation logic compare it with TipoAgendamentoInvestimento values.
        /// </summary>
        private int _itemPickerTipoDataSelectedIndex;
        private bool _isLogado;
        private bool _indAgendar;
        private bool _carrinhoVazio;
        private int _tipoInvestimento;
        private InstituicaoFinanceira _instituicaoFinanceiraSelectedItem;
        private bool _isVisibleDtAgendamentoUnico;
        private bool _isVisibleStkAgendamentosMensais;
        private string _dataAgendamento;
        private string _quantidadeMesesAgendamentoMensal;

        private readonly ICalcularTaxasUseCase _calcularTaxasUseCase;
        private readonly IGetTitulosInvestirUseCase _getTitulosInvestirUseCase;
        private readonly IConsultarOperacoesUseCase _consultarOperacoesUseCase;
        private readonly IGetDetalheOperacaoUseCase _getDetalheOperacaoUseCase;
        private readonly IDadosSessao _dadosSessao;

        public ObservableCollection<Titulo> ListaTitulosCarrinho { get; }
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; }

        public int ItemPickerTipoDataSelectedIndex
        {
            get => _itemPickerTipoDataSelectedIndex;
            set => SetProperty(ref _itemPickerTipoDataSelectedIndex, value);
        }

        /// <summary>
        /// The getter always reads the login state from the session, so the field set here is never
        /// read back; the setter only raises the change notification that makes bindings re-read
        /// the session.
        /// </summary>
        public Boolean IsLogado
        {
            get => _dadosSessao.IsLogado();
            set => SetProperty(ref _isLogado, value);
        }

        public bool IndAgendar
        {
            get => _indAgendar;
            set => SetProperty(ref _indAgendar, value);
        }

        public bool CarrinhoVazio
        {
            get => _carrinhoVazio;
            set => SetProperty(ref _carrinhoVazio, value);
        }

        public int TipoInvestimento
        {
            get => _tipoInvestimento;
            set => 
                SetProperty(ref _tipoInvestimento, value);
        }
       
        /// <summary>
        /// Only a different instance triggers SetProperty, so assigning the current institution
        /// again does nothing.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceiraSelectedItem
        {
            get => _instituicaoFinanceiraSelectedItem;
            set
            {
                if (_instituicaoFinanceiraSelectedItem != value)
                {
                    SetProperty(ref _instituicaoFinanceiraSelectedItem, value);                    
                }
            }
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

        public string QuantidadeMesesAgendamentoMensal
        {
            get => _quantidadeMesesAgendamentoMensal;
            set => SetProperty(ref _quantidadeMesesAgendamentoMensal, value);
        }
                
        /// <summary>
        /// Each of these expression-bodied properties builds a new command instance every time it
        /// is read.
        /// </summary>
        public TDCommand AvancarCommand => new TDCommand(async() => await ExecuteAvancarAsync());
        public TDCommand AdicionarMaisTitulosCommand => new TDCommand(async() => await ExecuteAdicionarMaisTitulos());
        public TDCommand SelectedIndexChangedDataCommand => new TDCommand(async() => await ExecuteEscolhaPickerDataAsync());
        public TDCommand SelectedIndexChangedInstituicaoCommand => new TDCommand(async() => await ExecuteEscolhaPickerInstituicaoAsync());
        public TDCommand SelectTipoInvestimentoCommand => new TDCommand(ExecuteSelectTipoInvestimento);
        public TDCommand<Titulo> ExecuteValidaValorMinimoCommand => new TDCommand<Titulo>(ExecuteValidaValorMinimo); 
        public TDCommand<Titulo> DiminuirQuantidadeCommand => new TDCommand<Titulo>(ExecuteDiminuirQuantidade);
        public TDCommand<Titulo> AumentarQuantidadeCommand => new TDCommand<Titulo>(ExecuteAumentarQuantidade);
        public TDCommand<Titulo> AtualizaQuantidadeCommand => new TDCommand<Titulo>(ExecuteAtualizaQuantidade);
        /// <summary>
        /// The argument arrives as object; if it is null the command throws, and otherwise it is
        /// cast to Titulo and passed to the removal handler.
        /// </summary>
        public TDCommand<Object> RemoverItemCarrinhoCommand => new TDCommand<Object>(async (titulo) =>
        {
            var tituloRemover = titulo as Titulo;

            if (titulo == null)
                throw new Exception("Tipo de objeto recebido inválido! Contate o suporte técnico!");

            await RemoverItemCarrinhoHandler(tituloRemover);
        });

        /// <summary>
        /// The use cases and the session are stored for later calls; the cart starts non-empty and
        /// with no date option chosen (-1).
        /// </summary>
        public InvestirCarrinhoViewModel(IGetTitulosInvestirUseCase getTitulosInvestirUseCase,
                                         ICalcularTaxasUseCase calcularTaxasUseCase,
                                         INavigationService navigationService,
                                         IDadosSettings dadosSettings,
                                         IConsultarOperacoesUseCase consultarOperacoesUseCase,
                                         IGetDetalheOperacaoUseCase getDetalheOperacaoUseCase,
                                         IDadosSessao dadosSessao,
                                         IPageDialogService pageDialogService,
                                         ITelemetria telemetria) : base(  navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _calcularTaxasUseCase = calcularTaxasUseCase;            
            _dadosSessao = dadosSessao;
            _getTitulosInvestirUseCase = getTitulosInvestirUseCase;
            _consultarOperacoesUseCase = consultarOperacoesUseCase;
            _getDetalheOperacaoUseCase = getDetalheOperacaoUseCase;
            CarrinhoVazio = false;
            ListaTitulosCarrinho = new ObservableCollection<Titulo>();
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();
            ItemPickerTipoDataSelectedIndex = -1;
        }

        /// <summary>
        /// Prism calls this on the page being left, so leaving the cart by going back keeps the
        /// amounts typed so far.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Ao voltar da página carrinho, salva os títulos e valores informados
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                SalvaTituloEValorParaInvestirNaSessao();
            }
        }

        
        /// <summary>
        /// Steps the quantity down by one minimum-investment share of the unit price and rewrites
        /// the amount text. Example: ValorTitulo 100 and ValorMinimoInvestir 35 give a step of
        /// 0.35, so a quantity of 1.00 becomes 0.65 and the amount becomes "65.00" in N2 format.
        /// </summary>
        private void ExecuteDiminuirQuantidade(Titulo titulo)
        {
            // The step is taken only when the quantity is above zero; at zero the command does
            // nothing.
            if (titulo.QtdDoTituloAInvestir > 0)
            {
                titulo.QtdDoTituloAInvestir -= (titulo.ValorMinimoInvestir / titulo.ValorTitulo);
                // Quantity is kept at two decimals with midpoint rounding away from zero, the same
                // rounding used by the increase and typed-amount paths.
                titulo.QtdDoTituloAInvestir = Math.Round(titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);

                var valor = Math.Round(titulo.ValorTitulo * titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);
                titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
            }
        }

        /// <summary>
        /// Mirrors the decrease command without a lower bound: with ValorTitulo 100 and
        /// ValorMinimoInvestir 35, a quantity of 0.65 becomes 1.00 and the amount text becomes
        /// "100.00".
        /// </summary>
        private void ExecuteAumentarQuantidade(Titulo titulo)
        {
            titulo.QtdDoTituloAInvestir += (titulo.ValorMinimoInvestir / titulo.ValorTitulo);
            titulo.QtdDoTituloAInvestir = Math.Round(titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);

            var valor = Math.Round(titulo.ValorTitulo * titulo.QtdDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);
            titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
        }

        /// <summary>
        /// Turns a typed amount into a quantity of title units, then writes back the amount that
        /// quantity really buys. Example: ValorTitulo 30 and a typed 100.33 give 3.3443, rounded to
        /// 3.34, so the text is rewritten as 30 × 3.34 = 100.20.
        /// </summary>
        private void ExecuteAtualizaQuantidade(Titulo titulo)
        {
            // Blank input is left as it is, and the quantity keeps its previous value.
            if (string.IsNullOrWhiteSpace(titulo.ValorOperacaoInformadoCarrinho))
                return;

            // Only amounts strictly above the minimum change the quantity; an amount equal to or
            // below the minimum leaves QtdDoTituloAInvestir untouched.
            if (UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) > titulo.ValorMinimoInvestir)
            {
                var quantidade = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) / titulo.ValorTitulo;
                quantidade = Math.Round(quantidade, 2, MidpointRounding.AwayFromZero);

                var valor = titulo.ValorTitulo * quantidade;
                // The amount text is assigned only when the formatted value differs, so an amount
                // that already matches is not written back again.
                if (titulo.ValorOperacaoInformadoCarrinho != valor.ToString("N2"))
                {
                    titulo.ValorOperacaoInformadoCarrinho = valor.ToString("N2");
                }

                titulo.QtdDoTituloAInvestir = quantidade;
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the title from the visible list, from the stored
        /// code list and from the session values, all keyed by its Codigo.
        /// </summary>
        private async Task RemoverItemCarrinhoHandler(Titulo titulo)
        {
            var deleteQuestion = await _pageDialogService.DisplayAlertAsync("Remover título?", $"Deseja remover o título {titulo.Nome} do carrinho?", "Sim", "Não");

            if (!deleteQuestion)
                return;

            // First throws when no cart item has this code.
            var item = ListaTitulosCarrinho.First(t => t.Codigo.Equals(titulo.Codigo));

            ListaTitulosCarrinho.Remove(item);

            // Remove da lista de códigos no storage
            DadosSettings.RemoverTituloCarrinhoInvestir(titulo.Codigo.ToString());

            // Remove na Sessão
            _dadosSessao.RemoverTituloEValorParaInvestir(titulo.Codigo);

            // Only the transition to an empty cart is handled here; CarrinhoVazio is set to true
            // when the last title is removed.
            if (ListaTitulosCarrinho.Count == 0)
            {
                CarrinhoVazio = true;
            }
        }

        /// <summary>
        /// On a new navigation the cart is reloaded from stored codes, and a simulator/orientador
        /// arrival first replaces those codes with a single title. On Back, it reloads only when
        /// returning from login with a remembered title name. In every mode the institution list is
        /// filled afterward, because the reload clears it, and the login flag is refreshed.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            switch (parameters.GetNavigationMode())
            {
                case NavigationMode.New:
                    // The presence of the simulator/orientador key selects this path, and the
                    // title name is read from the separate
                    // paramInvestirCarrinhoOrigemSimOriNomeTitulo parameter.
                    if (parameters.ContainsKey("paramInvestirCarrinhoOrigemSimuladorOrientador"))
                    {
                        nomeTituloOrigemOriSim = (string) parameters["paramInvestirCarrinhoOrigemSimOriNomeTitulo"];
                        // This must run before the general reload, because it rewrites the stored
                        // code list that AtualizarListaTitulosCarrinhoAsync reads.
                        await AtualizarListaTitulosCarrinhoOrigemSimuladorOrientadorAsync();
                    }
                    await AtualizarListaTitulosCarrinhoAsync();
                    break;
                case NavigationMode.Back:
                    if (parameters.ContainsKey("paramBackOrigemLogin") && !string.IsNullOrEmpty(nomeTituloOrigemOriSim))
                    {
                        await AtualizarListaTitulosCarrinhoOrigemSimuladorOrientadorAsync();
                        await AtualizarListaTitulosCarrinhoAsync();
                    }
                    break;
            }
            
            // Runs after the reload, which clears ListaInstituicoesFinanceiras; the loader fills
            // it only when it is empty, so repeated navigations do not duplicate entries.
            CarregarListaInstituicoesUsuarioSessao();
            IsLogado = _dadosSessao.IsLogado();
        }

        /// <summary>
        /// Looks up the remembered title by exact name in the secondary-market list and, when
        /// found, makes it the only code stored for the cart.
        /// </summary>
        private async Task AtualizarListaTitulosCarrinhoOrigemSimuladorOrientadorAsync()
        {
            // Limpa o carrinho de títulos
            await doAsync(async () =>
            {
                var response = await _getTitulosInvestirUseCase.GetTitulosInvestir(
                    (int)TipoMercado.MercadoSecundario,
                    Indexador.TODOS);
                // The match is by Nome equality, so any difference in case or spelling leaves
                // titulo null and leads to the unavailable-title alert.
                var titulo = response.ListaTitulosDisponiveis.FirstOrDefault(t => t.Titulo.Nome.Equals(nomeTituloOrigemOriSim));
                var cod = titulo?.Titulo?.Codigo.ToString();
                if (string.IsNullOrEmpty(cod))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Este título está temporariamente indisponível para investimento devido ao pagamento de juros semestrais.", "Ok");
                    await _navigationService.GoBackAsync();
                    // This return only leaves the lambda, so the caller still goes on to reload
                    // the cart from the stored codes, which are still unchanged.
                    return;
                }
                
                // Stored codes and session values are both cleared before the single code is
                // added, so no amount from an earlier cart is left behind for a title in the new
                // one.
                DadosSettings.LimparCarrinhoInvestir();
                _dadosSessao.LimparListaTituloEValorParaInvestir();
                // Adiciona o Título na lista de códigos
                // A propris busca para pegar os dados na lista de titulo sera efetuada na chamada seguinte !AtualizarListaTitulosCarrinhoAsync();!
                DadosSettings.AdicionarTituloCarrinhoInvestir(cod);
            });
        }        

        /// <summary>
        /// Writes each cart title's current amount text into the session under its Codigo; the
        /// session is where the online reload later reads these amounts from.
        /// </summary>
        private void SalvaTituloEValorParaInvestirNaSessao()
        {
            foreach (var titulo in ListaTitulosCarrinho)
            {
                _dadosSessao.AtualizarTituloEValorParaInvestir(titulo.Codigo, titulo.ValorOperacaoInformadoCarrinho);
            }
        }

        /// <summary>
        /// A specific-date investment turns scheduling on; every other type turns it off and moves
        /// the date picker to its first entry.
        /// </summary>
        private void ExecuteSelectTipoInvestimento()
        {            
            if (TipoInvestimento == (int)TipoInvestimentoEnum.TipoInvestimentoDataEspecifica)
            {
                IndAgendar = true;                
                return;
            }
                        
            ItemPickerTipoDataSelectedIndex = 0;
            IndAgendar = false;
        }
        
        /// <summary>
        /// Sets or clears the inline warning for an amount below the minimum. A minimum of zero
        /// turns the check off; with a minimum of 30, an entered "25,00" shows the warning and
        /// "30,00" clears it.
        /// </summary>
        private void ExecuteValidaValorMinimo(Titulo titulo)
        {
            if (!string.IsNullOrEmpty(titulo.ValorOperacaoInformadoCarrinho) && 
                titulo.ValorMinimoInvestir > 0 &&
                UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) < titulo.ValorMinimoInvestir)
            {
                titulo.TextoLabelValorInvalido = "Valor informado menor que o investimento mínimo";
            }
            else
            {
                titulo.TextoLabelValorInvalido = string.Empty;
            }

            // Reaching the last cart title sends FocusPickerData so the view can move focus to the
            // date picker; Last() throws when the cart is empty.
            if (titulo.Codigo == ListaTitulosCarrinho.Last().Codigo)
            {
                MessagingCenter.Send(this, "FocusPickerData");
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure with an alert and false.
        /// The last step, for immediate investments only, can return the user's Yes/No answer to a
        /// possible duplicate instead of true.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            DateTime dtConvertData;
            // A failed parse leaves dtConvertData at DateTime.MinValue, and that value is what the
            // scheduled-date checks below receive.
            DateTime.TryParseExact(DataAgendamento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out dtConvertData);

            if (ListaTitulosCarrinho.Count == 0)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Nenhum Título adicionado ao carrinho.", "OK");
                return false;
            }

            // An empty amount or the literal "0,00" counts as unfilled; other zero spellings reach
            // the minimum-value check instead.
            if (ListaTitulosCarrinho.Any(t => string.IsNullOrEmpty(t.ValorOperacaoInformadoCarrinho) || t.ValorOperacaoInformadoCarrinho.Equals("0,00")))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher todos os campos de Valor para investir.", "OK");
                return false;
            }

            if (ListaTitulosCarrinho.Any(t => !string.IsNullOrEmpty(t.ValorOperacaoInformadoCarrinho) &&
                                               t.ValorMinimoInvestir > 0 &&
                                               UtilFormatacao.StringDecimalToDouble(t.ValorOperacaoInformadoCarrinho) < t.ValorMinimoInvestir))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Existem campos com Valor para investir menores que o Investimento Mínimo.", "OK");
                return false;
            }
            
            // An institution is required only for logged-in users, because anonymous users are
            // sent to login before any fee calculation.
            if (InstituicaoFinanceiraSelectedItem == null && _dadosSessao.IsLogado())
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "É obrigatória a seleção de uma instituição financeira.", "OK");
                return false;
            }

            // The date option is required unless the type is immediate, which needs no date.
            if (ItemPickerTipoDataSelectedIndex == -1 && TipoInvestimento != (int)TipoInvestimentoEnum.TipoInvestimentoImediato)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Selecione uma opção de Data para investimento.", "OK");
                return false;
            }

            if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.CompraAgendada)
            {
                if (DataAgendamento == null ||
                   UtilData.IsData1MenorIgualData2(dtConvertData, DateTime.Now))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex",
                        "A data do agendamento é obrigatória e deve ser maior que a data de hoje.", "OK");
                    return false;
                }
            }

            if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.CompraAgendada)
            {
                if (DataAgendamento == null ||
                    UtilData.IsData1MenorIgualData2(dtConvertData, DateTime.Now))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", 
                        "A data da primeira aplicação é obrigatória e deve ser maior que a data de hoje.", "OK");
                    return false;
                }
            }

            // Example: "12" passes, "1,5" is rejected by the message below, and "0" or "abc" fail
            // the parse or the greater-than-zero rule.
            if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.AgendamentosMensais)
            {
                if (!string.IsNullOrEmpty(QuantidadeMesesAgendamentoMensal))
                {
                    // A comma or dot is rejected with its own message; other non-digit text fails
                    // the parse below.
                    if (QuantidadeMesesAgendamentoMensal.Contains(",") || QuantidadeMesesAgendamentoMensal.Contains("."))
                    {
                        await _pageDialogService.DisplayAlertAsync("DrataDex", 
                            "Favor informar somente números no campo Quantidade de meses.", "OK");
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(QuantidadeMesesAgendamentoMensal) || !int.TryParse(QuantidadeMesesAgendamentoMensal, out int qtdMeses) || qtdMeses <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex",
                        "Quantidade de meses é obrigatório e deve ser maior que 0.", "OK");
                    return false;
                }
            }

            // The duplicate check calls the operations service, so it runs only after every local
            // check has passed.
            if (TipoInvestimento == (int)TipoInvestimentoEnum.TipoInvestimentoImediato)
            {
                var isInvestimentoDuplicado = await ValidaInvestimentoDuplicado();
                if (isInvestimentoDuplicado)
                {                    
                    return await _pageDialogService.DisplayAlertAsync(
                        "DrataDex",
                        "Parece que hoje você já realizou um pedido de investimento igual a esse. Tem certeza que deseja prosseguir?",
                        "Sim", "Não");
                }               
            }

            return true;
        }

        /// <summary>
        /// Treats the cart as a duplicate when the latest investment operation was made today with
        /// the same number of titles and each negotiated title matches a cart title by code and
        /// quantity. Example: cart A at 2.00 and B at 1.50 against today's order of A 2.00 and B
        /// 1.50 gives count 2, equal to 2, so true.
        /// </summary>
        private async Task<bool> ValidaInvestimentoDuplicado()
        {
            // If no operation comes back, the checks below run against this freshly constructed
            // response.
            OperationDetailResponse responseDetail = new OperationDetailResponse();
            var count = 0;

            await doAsync(async () =>
            {
                // The filter asks only for investment operations, and only the first operation in
                // the reply is inspected in detail.
                var response = await _consultarOperacoesUseCase.ConsultarOperacoes(new FiltroConsulta { TipoOperacao = ((int)Enums.EnumTipoOperacao.INVESTIMENTO).ToString() }, 1, 1);
                if (response != null)
                {
                    if (response.ListaOperacoes.Count() > 0)
                    {
                        responseDetail = await _getDetalheOperacaoUseCase.GetDetalheOperacao((int)Enums.EnumTipoOperacao.INVESTIMENTO, response.ListaOperacoes[0].NumeroProtocolo);
                    }
                }
            });

            // Any of these differences ends the check early: no negotiated titles, a different
            // number of titles than the cart, or an operation not made today.
            if (responseDetail.ListaDadosNegociacaoTitulo == null ||
                responseDetail.ListaDadosNegociacaoTitulo.Count() != ListaTitulosCarrinho.Count() ||
                responseDetail.Operacao.DataRealizacao.Date != DateTime.Now.Date)
            {
                return false;
            }

            foreach(var dadosNegociacao in responseDetail.ListaDadosNegociacaoTitulo)
            {
                foreach (var titulo in ListaTitulosCarrinho)
                {
                    // Quantities are compared with exact double equality; both sides are
                    // two-decimal values, since the cart rounds QtdDoTituloAInvestir to two
                    // places.
                    if (dadosNegociacao.Titulo.Codigo == titulo.Codigo && dadosNegociacao.Quantidade == titulo.QtdDoTituloAInvestir)
                    {
                        count++;
                        break;
                    }
                }
            }

            // The inner break counts each negotiated title at most once, so the count never
            // exceeds the number of negotiated titles.
            return count == responseDetail.ListaDadosNegociacaoTitulo.Count();
        }

        /// <summary>
        /// Returns false and clears the date choice only when a logged-in user with a chosen
        /// institution picks one of the two scheduled options and that institution has scheduling
        /// disabled; every other case returns true.
        /// </summary>
        private async Task<bool> PossuiPermissaoAgendamentoAsync()
        {
            // Caso o usuário esteja logado, verifica se a instituição selecionada permite agendamnento para realizar a validação da exibição
            // das opções de agendamento
            if (_dadosSessao.IsLogado() && InstituicaoFinanceiraSelectedItem != null)
            {                
                if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.CompraAgendada || 
                    ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.AgendamentosMensais)
                {
                    // Reads the full institution data from the logged-in user in the session,
                    // matched by Codigo, because the flags below live in DadosOperacaoInstituicao;
                    // First throws when no user institution matches.
                    var instituicaoSelecionada = _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo);
                    if (instituicaoSelecionada != null)
                    {
                        if (!instituicaoSelecionada.DadosOperacaoInstituicao.HabilitadoAgendamentoInvestimento)
                        {
                            await _pageDialogService.DisplayAlertAsync("DrataDex",
                                "A instituição financeira selecionada não permite o agendamento para investimento."
                                , "OK");
                            // Resets the picker and hides both scheduling panels so no scheduled
                            // option stays visible after the refusal.
                            ItemPickerTipoDataSelectedIndex = -1;
                            IsVisibleDtAgendamentoUnico = false;
                            IsVisibleStkAgendamentosMensais = false;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks scheduling permission first; if it is refused, the picker has already been reset
        /// and nothing else happens.
        /// </summary>
        private async Task ExecuteEscolhaPickerDataAsync()
        {   
            if (!(await PossuiPermissaoAgendamentoAsync()))
                return;
                        
            // Waits 300 ms before the panels are switched.
            await Task.Delay(300);

            // Only the two listed indices change visibility; any other index, including -1, leaves
            // both panels as they were.
            switch (ItemPickerTipoDataSelectedIndex)
            {
                case (int)TipoAgendamentoInvestimento.InvestDataEspecifica:
                    IsVisibleDtAgendamentoUnico = true;
                    IsVisibleStkAgendamentosMensais = false;
                    
                    break;
                case (int)TipoAgendamentoInvestimento.CompraAgendada:
                    IsVisibleDtAgendamentoUnico = false;
                    IsVisibleStkAgendamentosMensais = true;
                    break;
            }            
        }               

        /// <summary>
        /// A blocked institution is rejected with its own blocking text, and the selection and date
        /// choice are cleared. Otherwise the scheduling permission is checked again, since a date
        /// option picked earlier may not be allowed for the new institution.
        /// </summary>
        private async Task ExecuteEscolhaPickerInstituicaoAsync()
        {
            if (_dadosSessao.IsLogado() && InstituicaoFinanceiraSelectedItem != null)
            {
                var instituicaoSelecionada = _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira.First(i => i.Codigo == InstituicaoFinanceiraSelectedItem.Codigo);
                if (instituicaoSelecionada != null)
                {
                    if (instituicaoSelecionada.DadosOperacaoInstituicao.BloqueadoInvestimento)
                    {
                        await _pageDialogService.DisplayAlertAsync("DrataDex", instituicaoSelecionada.DadosOperacaoInstituicao.DescricaoBloqueioInvestimento, "OK");
                        InstituicaoFinanceiraSelectedItem = null;
                        ItemPickerTipoDataSelectedIndex = -1;
                        IsVisibleDtAgendamentoUnico = false;
                        IsVisibleStkAgendamentosMensais = false;
                        return;
                    }
                }

                await PossuiPermissaoAgendamentoAsync();
            }
        }

        /// <summary>
        /// Copies the logged-in user's institutions into the bound list only when that list is
        /// empty, so it fills once after each cart reload.
        /// </summary>
        private void CarregarListaInstituicoesUsuarioSessao()
        {
            if (_dadosSessao.IsLogado())
            {
                if (_dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira != null)
                {
                    if (ListaInstituicoesFinanceiras.Count == 0)
                    {

                        foreach (var instituicao in _dadosSessao.ObterUsuarioLogado().ListaInstituicaoFinanceira)
                        {
                            ListaInstituicoesFinanceiras.Add(instituicao);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears both lists and rebuilds the cart from the stored code list, online or offline.
        /// Any exception is logged to telemetry and not rethrown, so a failed reload leaves an
        /// empty cart.
        /// </summary>
        private async Task AtualizarListaTitulosCarrinhoAsync()
        {
            try
            {
                // Limpa a lista de titulos                
                ListaTitulosCarrinho.Clear();
                ListaInstituicoesFinanceiras.Clear();
                var listaCodigosBuscar = DadosSettings.ObtemTitulosCarrinhoInvestir();
                
                if (UtilConexao.ConexaoInternetAtiva(DadosSettings))
                {
                   // The online path fetches the full title list and filters it, so the cart
                   // follows the service's order, not the order in which codes were stored.
                   await BuscaDadosServicoB3Async(listaCodigosBuscar);
                }
                else
                {
                    BuscaDadosOffline(listaCodigosBuscar);
                }
            }
            catch (Exception e)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", e);
            }
        }

        /// <summary>
        /// Keeps only titles whose code string is in the stored list, gives each the typed-amount
        /// command so it can recompute its quantity, and afterward restores all amounts from the
        /// session.
        /// </summary>
        private async Task BuscaDadosServicoB3Async(List<string> listaCodigosBuscar)
        {
            await doAsync(async () =>
            {
                var responseTitulosAll = await _getTitulosInvestirUseCase.GetTitulosInvestir((int) TipoMercado.MercadoSecundario, Indexador.TODOS);
                foreach (var titulo in responseTitulosAll.ListaTitulosDisponiveis)
                {
                    if (listaCodigosBuscar.Contains(titulo.Titulo.Codigo.ToString()))
                    {
                        titulo.Titulo.AjustaValorInformado = AtualizaQuantidadeCommand;
                        ListaTitulosCarrinho.Add(titulo.Titulo);
                    }
                }
                // This runs after the loop so every title in the cart is present when the session
                // amounts are looked up by code.
                BuscaValoresParaInvestirNaSessao();
            });
        }

        /// <summary>
        /// Filters the cached title list by stored code and builds each title's Indexador from
        /// CdTipoTitulo; this path does not attach the typed-amount command or restore session
        /// amounts.
        /// </summary>
        private void BuscaDadosOffline(List<string> listaCodigosBuscar)
        {
            var listaTitulosOffline = DadosSettings.ObterListaTitulosOffline((int) TipoMercado.MercadoSecundario, Indexador.TODOS);
            foreach (var titulo in listaTitulosOffline)
            {
                if (listaCodigosBuscar.Contains(titulo.Codigo.ToString()))
                {
                    titulo.IndexadorTitulo = new Indexador { Codigo = titulo.CdTipoTitulo, Nome = Indexador.ObtemNomePadrao(titulo.CdTipoTitulo) };
                    ListaTitulosCarrinho.Add(titulo);
                }
            }
        }

        /// <summary>
        /// Overwrites each title's amount text with the value kept in the session for its Codigo.
        /// </summary>
        private void BuscaValoresParaInvestirNaSessao()
        {
            foreach (var titulo in ListaTitulosCarrinho)
            {
                titulo.ValorOperacaoInformadoCarrinho = _dadosSessao.ObterValorInvestirParaTitulo(titulo.Codigo);
            }
        }
        
        /// <summary>
        /// Going back makes Prism call OnNavigatedFrom in Back mode, which saves the typed amounts
        /// before the title list opens.
        /// </summary>
        private async Task ExecuteAdicionarMaisTitulos()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Amounts are saved to the session only after validation passes; an anonymous user is sent
        /// to login with this page named as the destination to return to after logging in.
        /// </summary>
        private async Task ExecuteAvancarAsync()
        {
            if (!(await ValidaInformacoesAsync()))
                return;

            SalvaTituloEValorParaInvestirNaSessao();

            if (_dadosSessao.IsLogado())
            {
                await NavegarResumoAsync();
            }
            else
            {
                var parametros = new NavigationParameters();
                parametros.Add("paramTelaDestinoAposLogin", "InvestirCarrinhoPage");
                await _navigationService.NavigateAsync(ObtemTelaLogin(), parametros);
            }
        }

        /// <summary>
        /// Asks for fees with the selected institution's code, then chooses the summary page.
        /// Immediate investments go to the after-hours page when the market is closed, passing its
        /// closing time, and to today's summary otherwise. Scheduled ones go to the single-date or
        /// monthly page with the parsed date.
        /// </summary>
        private async Task NavegarResumoAsync()
        {
            await doAsync(async () =>
            {
                var parametros = new NavigationParameters();
                DateTime datAgendamento;
                // A failed parse leaves datAgendamento at DateTime.MinValue; validation has
                // already checked the date for the CompraAgendada option.
                DateTime.TryParseExact(DataAgendamento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out datAgendamento);

                var calculaValorTaxaResponse =
                    await _calcularTaxasUseCase.CalcularTaxas((int)Enums.EnumTipoOperacao.INVESTIMENTO, InstituicaoFinanceiraSelectedItem.Codigo,
                        new List<Titulo>(ListaTitulosCarrinho));

                if (TipoInvestimento == (int)TipoInvestimentoEnum.TipoInvestimentoImediato)
                {
                    if (calculaValorTaxaResponse.Mercado.Situacao == (int)SituacaoMercado.MercadoEncerrado)
                    {
                        parametros.Add("agendamentoUnicoData", calculaValorTaxaResponse.Mercado.DataHoraFechamento);
                        // Every summary page gets a new List holding the same Titulo objects, so a
                        // later change to the cart collection does not change the list that was
                        // passed.
                        parametros.Add("paramListaTitulosCarrinho", new List<Titulo>(ListaTitulosCarrinho));
                        parametros.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                        await _navigationService.NavigateAsync("InvestirResumoHojeApos18Page", parametros);
                        return;
                    }

                    parametros.Add("operationValueAndTaxCalculationResponse", calculaValorTaxaResponse);
                    parametros.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                    parametros.Add("paramListaTitulosCarrinho", new List<Titulo>(ListaTitulosCarrinho));
                    await _navigationService.NavigateAsync("InvestirResumoHojePage", parametros);
                    return;
                }

                if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.InvestDataEspecifica)
                {
                    parametros.Add("paramListaTitulosCarrinho", new List<Titulo>(ListaTitulosCarrinho));
                    parametros.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                    parametros.Add("agendamentoUnicoData", datAgendamento);
                    await _navigationService.NavigateAsync("InvestirResumoAgendamentoUnicoPage", parametros);
                    return;
                }

                if (ItemPickerTipoDataSelectedIndex == (int)TipoAgendamentoInvestimento.AgendamentosMensais)
                {
                    parametros.Add("paramListaTitulosCarrinho", new List<Titulo>(ListaTitulosCarrinho));
                    parametros.Add("agendamentoMensalDtPrimAplic", datAgendamento);
                    // The month count is passed as the raw string that validation already parsed
                    // as a positive integer.
                    parametros.Add("agendamentoMensalQtdMeses", QuantidadeMesesAgendamentoMensal);
                    parametros.Add("instituicaoFinanceira", InstituicaoFinanceiraSelectedItem);
                    await _navigationService.NavigateAsync("InvestirResumoAgendamentoMensalPage", parametros);
                    return;
                }
            });
        }
    }
}
