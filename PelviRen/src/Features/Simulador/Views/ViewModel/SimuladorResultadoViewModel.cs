/*
 * Shows the outcome of one investment simulation and offers follow-up actions. OnNavigatedTo reads
 * the chosen title, the simulation response, the simulator type, the monthly-contribution flag and
 * the advanced-parameters data from the navigation parameters. It copies formatted texts into
 * bindable properties and builds two carousel views: a ranked bar list of net returns and a
 * multi-line chart of each product's evolution. The details, invest, parameters and email commands
 * reuse the fields that OnNavigatedTo loads, so they rely on it having taken its loading branch
 * first. The new-simulation command clears the stored session inputs and goes back to the
 * simulator.
 */
using Microcharts;
using Microcharts.Forms;
using Prism.Navigation;
using Prism.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Features.Simulador.Views.Cell;
using PelviRen.Helpers;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using NavigationMode = Prism.Navigation.NavigationMode;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    /// <summary>
    /// Implements INavigatedAware so Prism calls OnNavigatedTo with the parameters of every arrival
    /// on the page, forward or back, which lets the method decide whether to reload.
    /// </summary>
    public class SimuladorResultadoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Loaded in OnNavigatedTo and read later by the commands; they keep their default values
        /// until a loading navigation happens.
        /// </summary>
        private Titulo titulo;
        private SimulationResponse simularAsyncResponse;
        private EnumSimuladorTipo tipoSimulador;
        private bool comAporteMensal;
        /// <summary>
        /// Cached advanced-parameter data. ExecuteSimulacaoAvancadaAsync fetches it only while it
        /// is null, and coming back from login sets it to null so the next use fetches it again.
        /// </summary>
        private AdvancedSimulationDataResponse advancedSimulationDataResponse;

        /// <summary>
        /// Backing fields for the bound texts below; each holds text already formatted by the
        /// response or the title, not a number.
        /// </summary>
        private string _nomeTitulo;

        private string _anoTitulo;

        private string nomeTituloSimuladoLegenda;

        private string _dataResgateTitulo;

        private string _valorInicialInvestido;

        private string _aporteMensal;

        private string _valorTotalInvestido;

        private string _valorBruto;

        private string _impostoRenda;

        private string _taxaB3;

        private string _valorLiquido;

        private string _lblResgate;

        /// <summary>
        /// Backing list for the carousel; MontarGraficos replaces it with a new collection rather
        /// than editing it in place.
        /// </summary>
        private ObservableCollection<View> carouselItems;

        /// <summary>
        /// Visibility of the email panel; the show and close commands toggle it, and a successful
        /// send also clears it.
        /// </summary>
        private bool _exibeFrameEnviarEmail;

        private string _emailDestino;

        private string _corTitulo;

        /// <summary>
        /// Session store used to clear, read and save the inputs of the last simulation.
        /// </summary>
        private readonly IDadosSessao _dadosSessao;
        private readonly IGetDadosSimulacaoAvancadaUseCase _getDadosSimulacaoAvancadaUseCase;
        private readonly IPostEnviarEmailSimulacaoUseCase _postEnviarEmailSimulacaoUseCase;

        public string NomeTitulo
        {
            get { return _nomeTitulo; }
            set { SetProperty(ref _nomeTitulo, value); }
        }

        public string AnoTitulo
        {
            get { return _anoTitulo; }
            set { SetProperty(ref _anoTitulo, value); }
        }

        public string NomeTituloSimuladoLegenda
        {
            get { return nomeTituloSimuladoLegenda; }
            set { SetProperty(ref nomeTituloSimuladoLegenda, value); }
        }

        public string DataResgateTitulo
        {
            get { return _dataResgateTitulo; }
            set { SetProperty(ref _dataResgateTitulo, value); }
        }

        public string ValorInicialInvestido
        {
            get { return _valorInicialInvestido; }
            set { SetProperty(ref _valorInicialInvestido, value); }
        }

        public string AporteMensal
        {
            get { return _aporteMensal; }
            set { SetProperty(ref _aporteMensal, value); }
        }

        public string ValorTotalInvestido
        {
            get { return _valorTotalInvestido; }
            set { SetProperty(ref _valorTotalInvestido, value); }
        }

        public string ValorBruto
        {
            get { return _valorBruto; }
            set { SetProperty(ref _valorBruto, value); }
        }

        public string ImpostoRenda
        {
            get { return _impostoRenda; }
            set { SetProperty(ref _impostoRenda, value); }
        }

        public string TaxaB3
        {
            get { return _taxaB3; }
            set { SetProperty(ref _taxaB3, value); }
        }

        public string ValorLiquido
        {
            get { return _valorLiquido; }
            set { SetProperty(ref _valorLiquido, value); }
        }

        /// <summary>
        /// Holds the maturity date text prefixed with "Resgate em ", built in OnNavigatedTo right
        /// after DataResgateTitulo is set.
        /// </summary>
        public string LblDataResgate
        {
            get { return _lblResgate; }
            set { SetProperty(ref _lblResgate, value); }
        }

        public ObservableCollection<View> CarouselItems
        {
            get { return carouselItems; }
            set { SetProperty(ref carouselItems, value);}
        }

        public DataTemplate CarouselTemplateSeletor { get; set; }

        private List<TituloCotacaoSimulacao> ListaEvolucao { get; set; }

        private List<ProdutoRentabilidade> ListaRentabilidade { get; set; }

        public bool ExibeFrameEnviarEmail
        {
            get { return _exibeFrameEnviarEmail; }
            set { SetProperty(ref _exibeFrameEnviarEmail, value); }
        }

        public string EmailDestino
        {
            get { return _emailDestino; }
            set { SetProperty(ref _emailDestino, value); }
        }

        /// <summary>
        /// Color string copied from the chosen title's CorTitulo.
        /// </summary>
        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }


        /// <summary>
        /// Each read of a command property builds a new TDCommand around its handler; the async
        /// handlers are awaited inside the lambda.
        /// </summary>
        public TDCommand VerDetalhesCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteDetalhesAsync());
            }
        }

        public TDCommand AlterarParametrosCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteSimulacaoAvancadaAsync());
            }
        }

        public TDCommand InvestirCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteInvestirAsync());
            }
        }

        public TDCommand EnviarEmailCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteEnviarEmailAsync());
            }
        }

        public TDCommand ExibirJanelaEmailCommand
        {
            get
            {
                // The show and close panel handlers are synchronous, so they are passed directly
                // without a lambda.
                return new TDCommand(ExecuteExibirJanelaEmail);
            }
        }

        public TDCommand FecharJanelaEmailCommand
        {
            get
            {
                return new TDCommand(ExecuteFecharJanelaEmail);
            }
        }

        public TDCommand NovaSimulacaoCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteNovaSimulacao());
            }
        }

        /// <summary>
        /// The base view model receives navigation, dialogs, telemetry and settings; only the
        /// session store and the two use cases are kept here.
        /// </summary>
        public SimuladorResultadoViewModel(INavigationService navigationService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, IGetDadosSimulacaoAvancadaUseCase getDadosSimulacaoAvancadaUseCase, IPostEnviarEmailSimulacaoUseCase postEnviarEmailSimulacaoUseCase, IPageDialogService pageDialogService, ITelemetria telemetria)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDadosSimulacaoAvancadaUseCase = getDadosSimulacaoAvancadaUseCase;
            _postEnviarEmailSimulacaoUseCase = postEnviarEmailSimulacaoUseCase;
            _dadosSessao = dadosSessao;
        }

        /// <summary>
        /// Clears the saved inputs of the last simulation before navigating. The absolute URI
        /// rebuilds the stack from the menu page down to the simulator page.
        /// </summary>
        public async Task ExecuteNovaSimulacao()
        {
            _dadosSessao.LimparUltimosDadosSimulacao();
            await this._navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SimuladorPage");
        }
        /// <summary>
        /// Nothing is saved on leaving; the fields keep their state for a later back navigation.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Loading happens on a fresh navigation, or when the recalculate key is present on a
            // return from the parameters screen. Any other back navigation keeps what is already
            // shown. The casts below assume that each key holds a value of the matching type.
            if (parameters.GetNavigationMode() == NavigationMode.New || parameters.ContainsKey("paramSimuladorBackOrigemBotaoRecalcular"))
            {
                titulo = (Titulo)parameters["paramSimuladorTitulo"];
                simularAsyncResponse = (SimulationResponse)parameters["paramSimuladorResponse"];
                tipoSimulador = (EnumSimuladorTipo)parameters["paramSimuladorTipo"];
                comAporteMensal = (bool)parameters["paramSimuladorTipoComAporte"];
                advancedSimulationDataResponse = (AdvancedSimulationDataResponse)parameters["paramSimuladorParametrosResponse"];

                NomeTitulo = titulo.NomeTituloFormatado;
                AnoTitulo = titulo.AnoTitulo;
                CorTitulo = titulo.CorTitulo;
                // Maturity date comes from the simulation's own title, not from the title
                // parameter.
                DataResgateTitulo = simularAsyncResponse.Simulacao.Titulo.DataVencimento;
                ValorInicialInvestido = simularAsyncResponse.Simulacao.ValorInicialInvestidoFormatado;
                AporteMensal = simularAsyncResponse.Simulacao.ValorAporteMensalFormatado;
                ValorTotalInvestido = simularAsyncResponse.Simulacao.ValorTotalInvestidoFormatado;
                // Must follow the DataResgateTitulo assignment, since it reads that property.
                LblDataResgate = "Resgate em " + DataResgateTitulo;
                // These four values come from the first entry of ListaTitulosSimulacao. The
                // null-conditional steps yield null when the response or list is null, but First
                // throws on an empty list.
                ValorBruto = simularAsyncResponse?.ListaTitulosSimulacao?.First().ValorBrutoResgateFormatada;
                ImpostoRenda = simularAsyncResponse?.ListaTitulosSimulacao?.First().ValorImpostoRendaFormatada;
                TaxaB3 = simularAsyncResponse?.ListaTitulosSimulacao?.First().ValorTaxaCustodiaFormatada;
                ValorLiquido = simularAsyncResponse?.ListaTitulosSimulacao?.First().ValorLiquidoResgateFormatada;
                // Charts are built last, after all the texts have been set.
                MontarGraficos(simularAsyncResponse);
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back && parameters.ContainsKey("paramBackOrigemLogin"))
            {
                // Returning from login drops the cached advanced data, so
                // ExecuteSimulacaoAvancadaAsync will fetch it anew.
                advancedSimulationDataResponse = null;
            }
        }

        /// <summary>
        /// Maps a product name to a background color hex string from the app resources by exact
        /// match; any other name, null included, falls to the CorAzulMarinhoForte default.
        /// </summary>
        private string ObterCorFundoPorNomeProduto(string nome)
        {
            switch (nome)
            {
                case "Poupança":
                    return UtilFormatacao.GetColorHexString("CorGraficoTitulo");
                case "CDB":
                    return UtilFormatacao.GetColorHexString("CorVerdePiscina");
                case "LCI/LCA":
                    return UtilFormatacao.GetColorHexString("CorLaranja");
                case "Fundo DI":
                    return UtilFormatacao.GetColorHexString("CorRoxa");
                default:
                    return UtilFormatacao.GetColorHexString("CorAzulMarinhoForte");
            }
        }

        /// <summary>
        /// Poupança and CDB rows get CorPreta text; every other name, null included, gets
        /// CorBranca.
        /// </summary>
        private string ObterCorTextoPorNomeProduto(string nome)
        {
            switch (nome)
            {
                case "Poupança":
                case "CDB":
                    return UtilFormatacao.GetColorHexString("CorPreta");
                default:
                    return UtilFormatacao.GetColorHexString("CorBranca");
            }
        }

        /// <summary>
        /// Bar width in device-independent units. Screen width is pixels divided by density, for
        /// example 1080 px at density 3 gives 360. An item at or above the maximum, which includes
        /// the top item itself, gets the full 360 with no deduction. Otherwise the ratio
        /// (valorAtual*100/valorMaximo)/100 equals valorAtual/valorMaximo. For 5 of 10 that is 0.5,
        /// so 360*0.5 = 180, and 180-110 = 70.
        /// </summary>
        private int CalcularTamanhoBarraPercentual(double valorMaximo, double valorAtual)
        {
            int larguraTela = Convert.ToInt32(Math.Round(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density));

            if (valorAtual >= valorMaximo)
            {
                return larguraTela;
            }

            int tamanho = 110;
            double resultado = ((valorAtual * 100) / valorMaximo) / 100;
            return Convert.ToInt32(larguraTela * resultado) - tamanho;
        }

        /// <summary>
        /// Same name-to-resource mapping as ObterCorFundoPorNomeProduto, but it returns an SKColor
        /// for the chart lines. The Forms Color is turned into hex text and parsed by SkiaSharp,
        /// and every branch overwrites the initial empty Color.
        /// </summary>
        private SKColor ObterCorLinhaPorNomeProduto(string nome)
        {
            Color cor = new Color();
            switch (nome)
            {
                case "Poupança":
                    cor = (Color)Application.Current.Resources["CorGraficoTitulo"];
                    return SKColor.Parse(cor.ToHex());
                case "CDB":
                    cor = (Color)Application.Current.Resources["CorVerdePiscina"];
                    return SKColor.Parse(cor.ToHex());
                case "LCI/LCA":
                    cor = (Color)Application.Current.Resources["CorLaranja"];
                    return SKColor.Parse(cor.ToHex());
                case "Fundo DI":
                    cor = (Color)Application.Current.Resources["CorRoxa"];
                    return SKColor.Parse(cor.ToHex());
                default:
                    cor = (Color)Application.Current.Resources["CorAzulMarinhoForte"];
                    return SKColor.Parse(cor.ToHex());
            }
        }

        /// <summary>
        /// Fills the dictionary in place with one point per product from the first and last
        /// evolution entries only, skipping the ones in between. With a single entry, both tests
        /// match the same index, so it is processed once. DataReferencia is split on '/' and parts
        /// 1 and 2 are joined, so text of the form a/b/c becomes b/c; text with fewer than three
        /// parts throws. Points are keyed by Titulo.Nome, so a name met again appends to its
        /// existing list.
        /// </summary>
        private void MontaDicionarioValores(ref Dictionary<string, List<DadosEvolucaoDataValor>> dicNome_DataValor, List<TituloCotacaoSimulacao> listaTituloCotacaoSimulacao)
        {
            for (int i = 0; i < listaTituloCotacaoSimulacao.Count(); i++)
            {
                if (i == 0 || listaTituloCotacaoSimulacao.Count() - 1 == i)
                {
                    string[] YearConvert = listaTituloCotacaoSimulacao[i].DataReferencia.Split('/');
                    string year = YearConvert[1] + "/" + YearConvert[2];
                    foreach (var item in listaTituloCotacaoSimulacao[i].ListaProduto)
                    {
                        if (dicNome_DataValor.ContainsKey(item.Titulo.Nome))
                        {
                            dicNome_DataValor[item.Titulo.Nome].Add(new DadosEvolucaoDataValor { Data = year, Valor = item.ValorBrutoResgate });
                        }
                        else
                        {
                            List<DadosEvolucaoDataValor> listaValoresBruto = new List<DadosEvolucaoDataValor>();
                            listaValoresBruto.Add(new DadosEvolucaoDataValor { Data = year, Valor = item.ValorBrutoResgate });
                            dicNome_DataValor.Add(item.Titulo.Nome, listaValoresBruto);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats with two decimals and then removes the last three characters, meaning the
        /// decimal separator and both digits, so the axis shows whole amounts; the formatted text
        /// must be at least three characters long.
        /// </summary>
        private string ValueAxisLabelFormatter(double value)
        {
            string resultado = UtilFormatacao.FormataNumeroComMoeda(value, 2);
            return resultado.Remove(resultado.Length - 3);
        }

        /// <summary>
        /// Shows the email panel; the close handler below hides it.
        /// </summary>
        private void ExecuteExibirJanelaEmail()
        {
            ExibeFrameEnviarEmail = true;
        }

        private void ExecuteFecharJanelaEmail()
        {
            ExibeFrameEnviarEmail = false;
        }



        /// <summary>
        /// IsBusy is set on entry and cleared in finally, so it is reset on every path, including
        /// the early return after failed validation.
        /// </summary>
        public async Task ExecuteEnviarEmailAsync()
        {
            IsBusy = true;
            try
            {
                var sucesso = await ValidaEmailAsync();
                if (!sucesso)
                {
                    return;
                }
                // The simulation shown is sent to the address; a failed send throws and is logged
                // below. Success is reported after it, then the field is cleared and the panel
                // closed.
                await _postEnviarEmailSimulacaoUseCase.EnviarEmailSimulacao(EmailDestino.Trim(), simularAsyncResponse);
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Email enviado com sucesso!", "OK");
                EmailDestino = "";
                ExecuteFecharJanelaEmail();
            }
            catch (Exception ex)
            {
                // Errors are only logged under the type name; no alert is shown, and the address
                // and the open panel are kept.
                _telemetria.LogarErro($"[{GetType().Name}]", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks run in order: empty or null first, then the format of the trimmed address. Each
        /// failure shows its own alert and returns false. A whitespace-only address passes the
        /// first check and is rejected or accepted by IsEmailValido after trimming.
        /// </summary>
        private async Task<bool> ValidaEmailAsync()
        {
            if (string.IsNullOrEmpty(EmailDestino))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Email é obrigatório.", "Ok");
                return false;
            }
            if (!UtilValidacao.IsEmailValido(EmailDestino.Trim()))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Email inválido.", "Ok");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pushes the cart page with a flag marking the origin and the title's Nome. It needs
        /// titulo to be loaded and has no try/catch, unlike the details command.
        /// </summary>
        private async Task ExecuteInvestirAsync()
        {
            INavigationParameters parameters = new Prism.Navigation.NavigationParameters();

            parameters.Add("paramInvestirCarrinhoOrigemSimuladorOrientador", true);
            parameters.Add("paramInvestirCarrinhoOrigemSimOriNomeTitulo", titulo.Nome);
            await _navigationService.NavigateAsync("InvestirCarrinhoPage", parameters);
        }

        /// <summary>
        /// Forwards the stored title, the response's formatted values, its title list, the
        /// simulator type and the contribution flag to the details page. Navigation errors are
        /// logged.
        /// </summary>
        private async Task ExecuteDetalhesAsync()
        {
            try
            {
                INavigationParameters parameters = new Prism.Navigation.NavigationParameters();

                parameters.Add("paramSimuladorTitulo", titulo);
                parameters.Add("paramSimuladorDataResg", simularAsyncResponse.Simulacao.Titulo.DataVencimento);
                parameters.Add("paramSimuladorValorIniInvest", simularAsyncResponse.Simulacao.ValorInicialInvestidoFormatado);
                parameters.Add("paramSimuladorValorTotalInvest", simularAsyncResponse.Simulacao.ValorTotalInvestidoFormatado);
                parameters.Add("paramSimuladorListaDadosPadrao", simularAsyncResponse.ListaTitulosSimulacao);
                parameters.Add("paramSimuladorValorAplicMensalInvest", simularAsyncResponse.Simulacao.ValorAporteMensalFormatado);
                parameters.Add("paramSimuladorValorResg", simularAsyncResponse.Simulacao.ValorResgateBrutoPretendidoFormatado);
                parameters.Add("paramSimuladorTipo", tipoSimulador);
                parameters.Add("paramSimuladorTipoComAporte", comAporteMensal);

                await _navigationService.NavigateAsync("SimuladorDetalhesPage", parameters);

            }
            catch (Exception ex)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", ex);
            }
        }

        /// <summary>
        /// The work runs inside the base class's doAsync. Advanced data is fetched by title code
        /// only when not cached.
        /// </summary>
        private async Task ExecuteSimulacaoAvancadaAsync()
        {
            await doAsync(async () =>
            {
                if (advancedSimulationDataResponse == null)
                {
                    advancedSimulationDataResponse = await _getDadosSimulacaoAvancadaUseCase.GetDadosSimulacaoAvancada(titulo.Codigo);
                }
                // A list of indexers already in the session is kept as is; only a missing one is
                // built from the advanced data and saved back.
                DadosSessaoSimulacao dadosSessao = _dadosSessao.ObterUltimosDadosSimulacao();
                if (dadosSessao.ListaSimulacaoAvancadaIndexadores == null)
                {
                    // Each indexer is copied into a new SimulacaoIndexador with its Indexador,
                    // projection information and average projection.
                    dadosSessao.ListaSimulacaoAvancadaIndexadores = new List<SimulacaoIndexador>(advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Select(m => new SimulacaoIndexador
                    { Indexador = m.Indexador, InformacaoProjecaoIndexador = m.InformacaoProjecaoIndexador, MediaProjecao = m.MediaProjecao }));
                    _dadosSessao.SalvarUltimosDadosSimulacao(dadosSessao);
                }
                // The parameters page gets the title and the advanced data used above.
                INavigationParameters parameters = new Prism.Navigation.NavigationParameters();
                parameters.Add("paramSimuladorTitulo", titulo);
                parameters.Add("paramSimuladorParametrosResponse", advancedSimulationDataResponse);
                await _navigationService.NavigateAsync("SimuladorParametrosPage", parameters);
            });
        }

        /// <summary>
        /// The bar view comes first and the line chart second, which sets their carousel order.
        /// When there is no evolution data, the second entry is null.
        /// </summary>
        private void MontarGraficos(SimulationResponse response)
        {
            List<View> views = new List<View>
            {
                MontarGraficoBarras(response),
                MontarGraficoLinhas(response)
            };

            CarouselItems = new ObservableCollection<View>(views);
            Console.WriteLine("teste");
        }

        /// <summary>
        /// Ranks products by net return, highest first, and projects each into the name, value,
        /// colors and bar width that the BarItemCell rows bind to. The query is deferred and runs
        /// when the ListView enumerates it. Max over the whole list is computed inside each item's
        /// projection, so an empty list just yields no rows and Max never runs.
        /// </summary>
        private View MontarGraficoBarras(SimulationResponse response)
        {
            var itensBarra = response.ListaRentabilidade.OrderByDescending(x => x.RentabilidadeLiquida)
                               .Select(x => new
                               {
                                   Nome = x.Titulo?.Nome,
                                   Valor = x.RentabilidadeLiquida,
                                   CorFrame = ObterCorFundoPorNomeProduto(x.Titulo?.Nome),
                                   CorTexto = ObterCorTextoPorNomeProduto(x.Titulo?.Nome),
                                   BarraPercentual = CalcularTamanhoBarraPercentual(response.ListaRentabilidade.Max(y => y.RentabilidadeLiquida), x.RentabilidadeLiquida)
                               });
            // Fixed height of 220, with no selection and no separators.
            ListView list = new ListView()
            {
                ItemsSource = itensBarra,
                HeightRequest = 220,
                ItemTemplate = new DataTemplate(typeof(BarItemCell)),
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None
            };

            return list;
        }

        /// <summary>
        /// Builds the evolution chart from the first and last evolution entries, reduced to each
        /// product's lowest and highest value.
        /// </summary>
        private View MontarGraficoLinhas(SimulationResponse response)
        {
            // With a null response or an empty evolution list there is no chart, and null is
            // returned.
            if (response?.ListaEvolucao == null || !response.ListaEvolucao.Any())
            {
                return null;
            }

            Dictionary<string, List<DadosEvolucaoDataValor>> dicNomeValores = new Dictionary<string, List<DadosEvolucaoDataValor>>();
            Dictionary<string, List<DadosEvolucaoDataValor>> dicNomeValoresMinMax = new Dictionary<string, List<DadosEvolucaoDataValor>>();

            MontaDicionarioValores(ref dicNomeValores, response.ListaEvolucao);

            // Each product gets exactly two points, lowest then highest value, so they are ordered
            // by value and not by date. With one point, both entries are the same object. Keys
            // come from a dictionary, so Add never meets a duplicate.
            foreach (var item in dicNomeValores)
            {
                // Menor e maior valor de cada produto
                var itemMenor = item.Value.OrderBy(x => x.Valor).FirstOrDefault();
                var itemMaior = item.Value.OrderByDescending(x => x.Valor).FirstOrDefault();
                dicNomeValoresMinMax.Add(item.Key,
                     new List<DadosEvolucaoDataValor>()
                     {
                         itemMenor,
                         itemMaior
                     });
            }

            // Legenda para legendas vindas do multiLineChart
            List<string> legendas = dicNomeValoresMinMax.OrderBy(x => x.Key)
                                                   .Select(x => x.Key)
                                                   .ToList();

            // Pontos do grafico
            List<List<ChartEntry>> multiLineEntrys = dicNomeValoresMinMax.OrderBy(x => x.Key)
                                                                         .Select(x =>
                                                                                 x.Value.Select(y =>
                                                                                        new ChartEntry((float)y.Valor)
                                                                                        {
                                                                                            Color = ObterCorLinhaPorNomeProduto(x.Key),
                                                                                            ValueLabel = y.Valor.ToString(),
                                                                                            Label = y.Data
                                                                                        }).ToList()
                                                                       ).ToList();

            // The legend names and the entry lists are both sorted by key in the same way, so
            // legend i belongs to line i. Every point of a line takes its product's color, its
            // value as ValueLabel through the default double formatting, and its b/c date as
            // Label. The chart settings use vertical labels of size 20, no area fill, spline lines
            // of width 5, points of size 30, no animation and a transparent background.
            Chart chart = new ExtratoMultiLineChart()
            {
                MultiLineEntrys = multiLineEntrys,
                LabelTextSize = 20,
                LabelOrientation = Orientation.Vertical,
                LineAreaAlpha = 0,
                PointAreaAlpha = 0,
                LegendNames = legendas,
                IsAnimated = false,
                BackgroundColor = SKColors.Transparent,
                LineMode = LineMode.Spline,
                LineSize = 5,
                PointSize = 30
            };

            // Hosts the chart in a view that fills both directions with no margin, ready to be a
            // carousel item.
            ChartView chartView = new ChartView
            {
                Chart = chart,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = 0,
            };

            return chartView;
        }
    }
}
