/*
 * Shows a modal chart that compares a title's real price with its theoretical price over time. On
 * a New navigation, OnNavigatedTo reads the values sent by the analytic statement screen, keeps
 * the request values in fields, builds the two legend captions and asks the use case for the
 * curves. On a back navigation flagged with paramBackOrigemLogin, it repeats that request from the
 * stored fields. ExecuteBuscarDadosGraficoEvolucaoAsync either alerts and goes back when no curves
 * arrive, or hands them to MontaGraficoEvolucaoTitulo and then switches to landscape. Leaving the
 * page, closing it, or an exception in OnNavigatedTo puts the screen back in portrait.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Dependencias;
using PelviRen.Features.Extrato.Domain;
using PelviRen.Helpers;
using PelviRen.Servicos;
using PelviRen.Utils;
using Microsoft.AppCenter.Crashes;
using SkiaSharp;
using Microcharts;
using Xamarin.Forms;

namespace PelviRen.Features.Extrato.Views.ViewModel
{
    public class ExtratoAnaliticoGraficoEvolucaoTituloViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// These request values are kept from the New navigation so that a later back-after-login
        /// navigation can repeat the same request. They keep their default values if no New
        /// navigation has happened.
        /// </summary>
        private int ParamCodigoTitulo;
        private string ParamQtdTitulo;
        private string ParamDtAplicacao;
        private string ParamDtPosicao;
        private string ParamRentabilidadeContratada;
        /// <summary>
        /// This is the chart the view binds to. MontaGraficoEvolucaoTitulo sets it to an
        /// ExtratoMultiLineChart.
        /// </summary>
        private object _modelGraficoEvolucaoTitulo;
        private LineChart _modelGraficoEvolucaoTituloTeorico;
        private string _nomeTitulo;
        private string _dataAplicacaoFormatada;
        private string _valorBrutoFormatado;
        private string _precoReal;
        private string _precoTeorico;

        private readonly IGetDadosGraficoRentabilidadeTituloUseCase _getDadosGraficoRentabilidadeTituloUseCase;
        private readonly IEventAggregator _eventAggregator;
        private readonly IOrientationHandler _orientationHandler;

        public object ModelGraficoEvolucaoTitulo
        {
            get { return _modelGraficoEvolucaoTitulo; }
            set { SetProperty(ref _modelGraficoEvolucaoTitulo, value); }
        }

        public LineChart ModelGraficoEvolucaoTituloTeorico
        {
            get { return _modelGraficoEvolucaoTituloTeorico; }
            set { SetProperty(ref _modelGraficoEvolucaoTituloTeorico, value); }
        }

        public string NomeTitulo
        {
            get { return _nomeTitulo; }
            set { SetProperty(ref _nomeTitulo, value); }
        }

        public string DataAplicacaoFormatada
        {
            get { return _dataAplicacaoFormatada; }
            set { SetProperty(ref _dataAplicacaoFormatada, value); }
        }
        public string ValorBrutoFormatado
        {
            get { return _valorBrutoFormatado; }
            set { SetProperty(ref _valorBrutoFormatado, value); }
        }
        public string PrecoReal
        {
            get { return _precoReal; }
            set { SetProperty(ref _precoReal, value); }
        }
        public string PrecoTeorico
        {
            get { return _precoTeorico; }
            set { SetProperty(ref _precoTeorico, value); }
        }

        /// <summary>
        /// Each read of this property, and of FecharJanelaCommand below, builds a new command
        /// instance.
        /// </summary>
        public TDCommand ExibirInfoLegendaCommand
        {
            get { return new TDCommand(async () => await ExecuteExibirInfoLegendaAsync()); }
        }

        public TDCommand FecharJanelaCommand
        {
            get { return new TDCommand(() => ExecuteFecharJanela()); }
        }

        public ExtratoAnaliticoGraficoEvolucaoTituloViewModel(
            INavigationService navigationService,
            IGetDadosGraficoRentabilidadeTituloUseCase  getDadosGraficoRentabilidadeTituloUseCase,
            IPageDialogService pageDialogService,
            ITelemetria telemetria,
            IDadosSettings dadosSettings,
            IEventAggregator eventAggregator,
            IOrientationHandler orientationHandler) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDadosGraficoRentabilidadeTituloUseCase = getDadosGraficoRentabilidadeTituloUseCase;
            _eventAggregator = eventAggregator;
            _orientationHandler = orientationHandler;
        }

        /// <summary>
        /// Any navigation away from this page restores portrait, undoing the landscape mode set
        /// once the chart is built.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            _orientationHandler.ForcePortrait();
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // The New branch fills this value; the back-after-login reload reuses the stored one.
                string rentabilidadeContratada = ParamRentabilidadeContratada ?? string.Empty;

                // The casts below assume the sender's types: an int code, a double quantity, a
                // DateTime application date and strings for the rest. A value of another type
                // throws, and the exception is handled by the catch below.
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    ParamCodigoTitulo = (int)parameters["paramCodigoTitulo"];
                    // The quantity is sent to the use case as a string formatted by
                    // FormataNumeroSemMoedaUS, not as a number.
                    ParamQtdTitulo = UtilFormatacao.FormataNumeroSemMoedaUS((double)parameters["paramQtdTitulo"]);

                    NomeTitulo = (string)parameters["paramNomeTitulo"];
                    ValorBrutoFormatado = (string)parameters["paramValorBruto"];

                    DateTime dataAplicacao = (DateTime)parameters["paramDataAplicacao"];
                    // The request uses hyphen-separated dates, with time for the application date
                    // and without time for the position date. The screen shows the application
                    // date in slash form.
                    ParamDtAplicacao = UtilData.FormataDataYYYYMMMDDTHHMMSeparadorHifen(dataAplicacao);
                    ParamDtPosicao = UtilData.FormataDataYYYYMMMDDSeparadorHifen((string)parameters["paramDtPosicao"]);
                    DataAplicacaoFormatada = UtilData.FormataDataDDMMYYYYSeparadorBarra(dataAplicacao);

                    rentabilidadeContratada = (string)parameters["rentabilidadeContratada"];
                    ParamRentabilidadeContratada = rentabilidadeContratada;
                    var rentabilidadeacumuldada = (string)parameters["rentabilidadeacumuldada"];

                    // The captions wrap each return string in parentheses. For example, a
                    // contracted value of "IPCA + 5%" gives "Preço Teórico (IPCA + 5%)".
                    PrecoReal = "Preço Real (" + rentabilidadeacumuldada + ")";
                    PrecoTeorico = "Preço Teórico (" + rentabilidadeContratada + ")";

                    await ExecuteBuscarDadosGraficoEvolucaoAsync(ParamCodigoTitulo, ParamQtdTitulo, ParamDtAplicacao, ParamDtPosicao, rentabilidadeContratada);
                }
                else if (parameters.GetNavigationMode() == NavigationMode.Back)
                {
                    // Only a back navigation flagged as coming from login fetches again. Other
                    // back navigations leave the chart as it was.
                    if (parameters.ContainsKey("paramBackOrigemLogin"))
                    {
                        await ExecuteBuscarDadosGraficoEvolucaoAsync(ParamCodigoTitulo, ParamQtdTitulo, ParamDtAplicacao, ParamDtPosicao, rentabilidadeContratada);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the screen is put back in portrait and the exception is reported to
                // App Center instead of being rethrown from this async void handler.
                _orientationHandler.ForcePortrait();
                Crashes.TrackError(ex);
            }
        }

        private async Task ExecuteBuscarDadosGraficoEvolucaoAsync(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada)
        {
            await doAsync(async () =>
            {
                var response = await _getDadosGraficoRentabilidadeTituloUseCase.GetDadosGraficoRentabilidadeTitulo(codigoTitulo, qtdTitulo, dtAplicacao, dtPosicao, rentabilidadeContratada);

                // A null or empty curve list ends the flow with an alert and a back navigation, so
                // landscape is forced only when there is something to draw.
                if(response.Data.Curvas == null || !response.Data.Curvas.Any())
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Não há informações para serem exibidas.", "OK");
                    await _navigationService.GoBackAsync();
                    return;
                }

                MontaGraficoEvolucaoTitulo(response.Data.Curvas.ToList());

                // Landscape is switched on only after the chart model has been assigned.
                _orientationHandler.ForceLandscape();
            });
        }

        /// <summary>
        /// Builds two series from the same points, sorted by DataReferencia so that both lines
        /// share the same x labels. For example, points dated 03/05 and 01/05 become 01/05 then
        /// 03/05 in both lines.
        /// </summary>
        public void MontaGraficoEvolucaoTitulo(List<Models.Curva> listaRentabilidade)
        {
            try
            {
                // Null or empty input returns early and leaves the current chart untouched.
                if (listaRentabilidade == null || listaRentabilidade.Count == 0)
                    return;

                var dadosGrafico = listaRentabilidade.OrderBy(r => r.DataReferencia).ToList();

                // The colors come from the application's resource dictionary. A missing key
                // throws, and the catch reports and rethrows it.
                var corVermelha = (Color)Application.Current.Resources["CorGraficoLinhaVermelha"];
                var corVerde = (Color)Application.Current.Resources["CorGraficoLinhaVerde"];

                List<ChartEntry> chartEntrysReal = dadosGrafico.Select(x =>
                {
                    // Real-price points use the red color and their value label shows
                    // ValorReal.
                    return new ChartEntry((float)x.ValorReal)
                    {
                        Label = x.DataReferencia.ToString("dd/MM/yy"),
                        Color = SKColor.Parse(corVermelha.ToHex()),
                        ValueLabel = x.ValorReal.ToString(),
                    };
                }).ToList();

                // The theoretical points mirror the real ones but use the green color and
                // ValorTeorico for both the height and the value label.
                List<ChartEntry> chartEntrysTeorico = dadosGrafico.Select(x =>
                {
                    return new ChartEntry((float)x.ValorTeorico)
                    {
                        Label = x.DataReferencia.ToString("dd/MM/yy"),
                        Color = SKColor.Parse(corVerde.ToHex()),
                        ValueLabel = x.ValorTeorico.ToString(),
                    };
                }).ToList();

                // The theoretical series is added first and the real series second.
                var list = new List<List<ChartEntry>>();

                list.Add(chartEntrysTeorico);
                list.Add(chartEntrysReal);

                // With zero alpha on the line and point areas, only the spline curves and their
                // points are drawn, over a transparent background.
                ExtratoMultiLineChart extratoLinearChart = new ExtratoMultiLineChart
                {
                    MultiLineEntrys = list,
                    LabelTextSize = 20,
                    LabelOrientation = Microcharts.Orientation.Horizontal,
                    LineAreaAlpha = 0,
                    PointAreaAlpha = 0,
                    LegendNames = new List<string>(),
                    IsAnimated = false,
                    LineMode = LineMode.Spline,
                    LineSize = 7,
                    PointSize = 15,
                    BackgroundColor = SKColors.Transparent
                };

                ModelGraficoEvolucaoTitulo = extratoLinearChart;
            }
            catch (Exception ex)
            {
                // The failure is reported to App Center and then rethrown to the caller.
                Crashes.TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cuts the value down at the given number of decimals. For example, RoundDown(12.347, 2) =
        /// floor(1234.7) / 100 = 12.34.
        /// </summary>
        public double RoundDown(double number, int decimalPlaces)
        {
            return Math.Floor(number * Math.Pow(10, decimalPlaces)) / Math.Pow(10, decimalPlaces);
        }

        /// <summary>
        /// Raises the value at the given number of decimals. For example, RoundUp(12.341, 2) =
        /// ceil(1234.1) / 100 = 12.35.
        /// </summary>
        public double RoundUp(double number, int decimalPlaces)
        {
            return Math.Ceiling(number * Math.Pow(10, decimalPlaces)) / Math.Pow(10, decimalPlaces);
        }

        /// <summary>
        /// Formats an axis value as currency with two decimals.
        /// </summary>
        private string ValueAxisLabelFormatter(double value)
        {
           return UtilFormatacao.FormataNumeroComMoeda(value, 2);
        }

        private async Task ExecuteExibirInfoLegendaAsync()
        {
            // The legend text explains both curves. The real curve is the accumulated return if
            // the title is redeemed today; the theoretical curve is a simulation at the contracted
            // rate, guaranteed only if the title is held to maturity.
            await _pageDialogService.DisplayAlertAsync("Legenda", "Preço Real: Esta curva representa a rentabilidade acumulada do seu investimento caso seja realizado o resgate hoje." +
                "\n\nPreço Teórico: Esta curva representa uma simulação do valor de seu investimento baseada na taxa de juros que você contratou." +
                "Você precisa manter o título até o dia do seu vencimento para garantir esta rentabilidade.", "OK"); 
        }

        private void ExecuteFecharJanela()
        {
            // Portrait is restored before going back, so the page underneath is not left in
            // landscape.
            _orientationHandler.ForcePortrait();
            _navigationService.GoBackAsync();
        }
    }
}
