/*
 * Drives the logged-in home for one month's consolidated position. A new navigation loads the
 * current month, and a return carrying "anoMesSelecionado" loads that month. A load flattens each
 * institution's bonds into one list, stamping each bond with institution and month data, and sums
 * the institutions' net totals. ExibirValores then writes either formatted amounts or a mask
 * according to the stored setting, and the toggle command reuses it after saving the inverted
 * choice. Tapping a bond passes the whole item to ExtratoAnaliticoPage.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Inicio.Domain;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Inicio.Views.ViewModel
{
    /// <summary>
    /// Logged-in home: the consolidated position of one month, bond by bond for each institution.
    /// Another month comes from SelecaoAnoMesPage; a bond opens its analytical statement.
    /// </summary>
    public class InicioLogadoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Flat list: bonds appear in institution order, then in the service's bond order within
        /// each institution.
        /// </summary>
        public ObservableCollection<ExtratoConsolidadoInstituicaoTitulo> ListaTitulos { get; }

        /// <summary>
        /// Month shown, as the service takes it: "yyyyMM".
        /// </summary>
        public string AnoMesPosicao { get; private set; }

        private string _textoAnoMesPosicao;
        public string TextoAnoMesPosicao
        {
            get { return _textoAnoMesPosicao; }
            set { SetProperty(ref _textoAnoMesPosicao, value); }
        }

        private string _valorTotalFormatado;
        public string ValorTotalFormatado
        {
            get { return _valorTotalFormatado; }
            set { SetProperty(ref _valorTotalFormatado, value); }
        }

        private bool _isListaVazia;
        public bool IsListaVazia
        {
            get { return _isListaVazia; }
            set { SetProperty(ref _isListaVazia, value); }
        }

        private bool _isValoresEscondidos;
        /// <summary>
        /// Amounts hidden on this device (IDadosSettings keeps the choice between sessions).
        /// </summary>
        public bool IsValoresEscondidos
        {
            get { return _isValoresEscondidos; }
            set { SetProperty(ref _isValoresEscondidos, value); RaisePropertyChanged(nameof(TextoEsconderValores)); }
        }

        public string TextoEsconderValores => IsValoresEscondidos ? "Mostrar valores" : "Ocultar valores";

        private const string VALOR_ESCONDIDO = "R$ ••••••";
        /// <summary>
        /// Kept so that toggling the mask can reformat the total without asking the service again.
        /// </summary>
        private double _valorTotal;

        private readonly IGetExtratoConsolidadoUseCase _getExtratoConsolidadoUseCase;

        /// <summary>
        /// The inverted value is saved first because ExibirValores rereads the setting rather than
        /// flipping the property.
        /// </summary>
        public TDCommand EsconderValoresCommand => new TDCommand(() =>
        {
            _dadosSettings.SalvarValoresEscondidos(!IsValoresEscondidos);
            ExibirValores();
        });

        public TDCommand SelecionarAnoMesCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SelecaoAnoMesPage"));

        public TDCommand<ExtratoConsolidadoInstituicaoTitulo> ExtratoCommand => new TDCommand<ExtratoConsolidadoInstituicaoTitulo>(async (item) => await ExecuteExtratoAsync(item));

        public InicioLogadoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
                                     IGetExtratoConsolidadoUseCase getExtratoConsolidadoUseCase) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getExtratoConsolidadoUseCase = getExtratoConsolidadoUseCase;
            ListaTitulos = new ObservableCollection<ExtratoConsolidadoInstituicaoTitulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                await CarregarExtratoConsolidadoAsync(DateTime.Today.ToString("yyyyMM"));
            }
            // Only a month chosen on SelecaoAnoMesPage reloads; any other return keeps the list
            // ("naoRecarregarInstituicoesFinanceiras").
            else if (parameters.ContainsKey("anoMesSelecionado"))
            {
                await CarregarExtratoConsolidadoAsync((string)parameters["anoMesSelecionado"]);
            }
        }

        private async Task CarregarExtratoConsolidadoAsync(string anoMesPosicao)
        {
            await doAsync(async () =>
            {
                // Example: "202403" parses to 1 March 2024, and the label becomes the month name
                // from ObterMesPorExtenso plus " / 2024".
                var mes = DateTime.ParseExact(anoMesPosicao, "yyyyMM", CultureInfo.InvariantCulture);
                AnoMesPosicao = anoMesPosicao;
                TextoAnoMesPosicao = UtilFormatacao.ObterMesPorExtenso(mes.Month) + " / " + mes.Year;
                // The position is today's for the current month, else the month's last day.
                var dataPosicao = mes.Year == DateTime.Today.Year && mes.Month == DateTime.Today.Month ? DateTime.Today : mes.AddMonths(1).AddDays(-1);

                // Cleared before the request, so the previous month's bonds are gone while the new
                // month loads.
                ListaTitulos.Clear();
                var response = await _getExtratoConsolidadoUseCase.GetExtratoConsolidado(_dadosSettings.ObtemCpfUltimoUsuario(), anoMesPosicao);

                // Sums each institution's ExtratoConsolidadoInstituicaoTotal.ValorLiquido, not the
                // bond values, and a missing total counts as 0.
                double valorTotal = 0;
                foreach (var instituicao in response.ListaExtratoConsolidadoInstituicao ?? Enumerable.Empty<ExtratoConsolidadoInstituicao>())
                {
                    valorTotal += instituicao.ExtratoConsolidadoInstituicaoTotal?.ValorLiquido ?? 0;
                    // Reset for each institution so that only its first bond gets
                    // IsPrimeiroTitulo, which the cell uses to show the institution name.
                    var isPrimeiroTitulo = true;
                    foreach (var titulo in instituicao.ListaExtratoConsolidadoInstituicaoTitulo ?? Enumerable.Empty<ExtratoConsolidadoInstituicaoTitulo>())
                    {
                        // The analytical statement reads these from the item it is given.
                        titulo.CodigoInstituicao = instituicao.CdInstituicao;
                        titulo.NomeInstituicao = instituicao.NomeInstituicao;
                        titulo.AnoMesPosicao = anoMesPosicao;
                        // For a past month such as March 2024, this is 1 March plus one month
                        // minus one day, giving "31/03/2024".
                        titulo.DataPosicao = dataPosicao.ToString("dd/MM/yyyy");
                        titulo.CorTitulo = titulo.Titulo?.CorTitulo;
                        titulo.IsPrimeiroTitulo = isPrimeiroTitulo;
                        isPrimeiroTitulo = false;
                        ListaTitulos.Add(titulo);
                    }
                }

                // Stored before ExibirValores, which formats from this field.
                _valorTotal = valorTotal;
                ExibirValores();
                // Set after the loop, so an empty response or institutions without bonds show the
                // empty state.
                IsListaVazia = ListaTitulos.Count == 0;
            });
        }

        /// <summary>
        /// Shows the amounts, or a mask in their place while they are hidden.
        /// </summary>
        private void ExibirValores()
        {
            // Read again from IDadosSettings on each call, so the page follows the saved choice.
            IsValoresEscondidos = _dadosSettings.IsValoresEscondidos();
            ValorTotalFormatado = IsValoresEscondidos ? VALOR_ESCONDIDO : UtilFormatacao.FormataNumeroComMoeda(_valorTotal, 2);
            foreach (var titulo in ListaTitulos)
            {
                // The cell shows the "Edicao" fields. They hold either the formatted amount or the
                // same mask as the total.
                titulo.ValorLiquidoEdicao = IsValoresEscondidos ? VALOR_ESCONDIDO : titulo.ValorLiquidoFormatado;
                titulo.ValorInvestidoEdicao = IsValoresEscondidos ? VALOR_ESCONDIDO : titulo.ValorInvestidoFormatado;
                titulo.ValorBrutoEdicao = IsValoresEscondidos ? VALOR_ESCONDIDO : titulo.ValorBrutoFormatado;
            }
        }

        private async Task ExecuteExtratoAsync(ExtratoConsolidadoInstituicaoTitulo item)
        {
            // A null item is ignored and nothing navigates.
            if (item == null) { return; }

            await _navigationService.NavigateAsync("ExtratoAnaliticoPage", new NavigationParameters { { "itemExtratoConsolidado", item } });
        }
    }
}
