/*
 * Loads the investor's goals when the page is opened fresh or returned to, then fills the
 * observable list and computes totals across the goals. An empty result resets navigation to the
 * empty-list page instead. Loading runs inside the inherited doAsync. Each goal gets its
 * SonhoAtingido flag from PercentualAtingido before it is added, and the consolidated figures and
 * the donut chart come from the same list. Tapping a goal passes it to the detail page as
 * "paramSonho".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microcharts;
using Prism.Navigation;
using Prism.Services;
using SkiaSharp;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Sonhos.Views.ViewModel
{
    /// <summary>
    /// The investor's goals with the consolidated target, amount reached and its chart. With no
    /// goal the empty page is shown instead.
    /// </summary>
    public class SonhoListaViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IGetSonhosUseCase _getSonhosUseCase;

        /// <summary>
        /// Created once in the constructor and cleared on each load, so bindings keep the same
        /// collection instance.
        /// </summary>
        public ObservableCollection<Sonho> ListaSonho { get; }

        bool _isUsuarioComSonho;
        public bool IsUsuarioComSonho
        {
            get => _isUsuarioComSonho;
            set => SetProperty(ref _isUsuarioComSonho, value);
        }

        Chart _microChartModelGraficoSonhoConsolidado;
        public Chart MicroChartModelGraficoSonhoConsolidado
        {
            get => _microChartModelGraficoSonhoConsolidado;
            set => SetProperty(ref _microChartModelGraficoSonhoConsolidado, value);
        }

        string _sonhoPercentualAtingidoConsolidado;
        public string SonhoPercentualAtingidoConsolidado
        {
            get => _sonhoPercentualAtingidoConsolidado;
            set => SetProperty(ref _sonhoPercentualAtingidoConsolidado, value);
        }

        string _sonhoValorMetaConsolidado;
        public string SonhoValorMetaConsolidado
        {
            get => _sonhoValorMetaConsolidado;
            set => SetProperty(ref _sonhoValorMetaConsolidado, value);
        }

        string _sonhoValorAtingidoConsolidado;
        public string SonhoValorAtingidoConsolidado
        {
            get => _sonhoValorAtingidoConsolidado;
            set => SetProperty(ref _sonhoValorAtingidoConsolidado, value);
        }

        public TDCommand CadastrarSonhoCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SonhoInclusaoPage"));

        public TDCommand<Sonho> DetalharSonhoCommand => new TDCommand<Sonho>(async (Sonho sonho) => await ExecuteDetalharSonhoAsync(sonho));

        public SonhoListaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
            IGetSonhosUseCase getSonhosUseCase) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getSonhosUseCase = getSonhosUseCase;
            ListaSonho = new ObservableCollection<Sonho>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// The Prism callback returns void, so the load cannot be awaited by whoever triggers the
        /// navigation.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from a deleted or edited goal, or from login, the list is read again.
            var modo = parameters.GetNavigationMode();
            // Forward and Refresh modes keep the list as it was.
            if (modo == NavigationMode.New || modo == NavigationMode.Back)
                await CarregarSonhosAsync();
        }

        private async Task CarregarSonhosAsync()
        {
            await doAsync(async () =>
            {
                // Passing true asks for bond returns to be refreshed. No goal code is given, so
                // the whole list of goals is requested.
                var response = await _getSonhosUseCase.GetSonhos(true);
                // A null response or a null list is treated as having no goals, which leads to the
                // empty page.
                var sonhos = response?.ListaSonho ?? new List<Sonho>();

                // The list is cleared before the emptiness check, so goals from a previous load do
                // not remain when the new result is empty.
                ListaSonho.Clear();
                IsUsuarioComSonho = sonhos.Any();

                if (!IsUsuarioComSonho)
                {
                    // The absolute URI rebuilds the stack under the menu, so going back does not
                    // return to this list.
                    await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SonhoListaVaziaPage");
                    return;
                }

                foreach (var sonho in sonhos)
                {
                    // A goal counts as reached at 100 percent or more: 100 and 120 set the flag to
                    // true, while 99.9 leaves it false.
                    sonho.SonhoAtingido = sonho.PercentualAtingido >= 100;
                    ListaSonho.Add(sonho);
                }

                CalcularConsolidado(sonhos);
            });
        }

        /// <summary>
        /// Totals of every goal: target, amount reached, the share reached and a donut of reached
        /// against what remains.
        /// </summary>
        private void CalcularConsolidado(IList<Sonho> sonhos)
        {
            double meta = sonhos.Sum(s => s.MetaAtingir);
            double atingido = sonhos.Sum(s => s.TotalInvestidoAtual);
            // A total target of zero or less gives 0 instead of dividing. For example, meta 2000
            // with atingido 500 gives 25.0, and 1000 of 3000 gives 33.3 after rounding to one
            // place.
            double percentual = meta > 0 ? Math.Round(atingido * 100 / meta, 1) : 0;

            SonhoValorMetaConsolidado = UtilFormatacao.FormataNumeroComMoeda(meta, 2);
            SonhoValorAtingidoConsolidado = UtilFormatacao.FormataNumeroComMoeda(atingido, 2);
            SonhoPercentualAtingidoConsolidado = UtilFormatacao.FormataNumeroComPercentualSomenteUmaCasa(percentual);

            // The first slice is capped at the target and the second is floored at zero, so going
            // over the target draws a full ring. For example, atingido 2500 against meta 2000
            // gives slices of 2000 and 0.
            MicroChartModelGraficoSonhoConsolidado = new DonutChart
            {
                Entries = new List<ChartEntry>
                {
                    new ChartEntry((float)Math.Min(atingido, meta)) { Color = SKColor.Parse(UtilFormatacao.GetColorHexString("CorVerdeLegenda")) },
                    new ChartEntry((float)Math.Max(meta - atingido, 0)) { Color = SKColor.Parse(UtilFormatacao.GetColorHexString("CorCinzaClaroTransparente")) }
                },
                BackgroundColor = SKColors.Transparent,
                IsAnimated = false
            };
        }

        private async Task ExecuteDetalharSonhoAsync(Sonho sonho)
        {
            // The whole Sonho object is passed under "paramSonho" for the detail page to read.
            var parametros = new NavigationParameters
            {
                { "paramSonho", sonho }
            };
            await _navigationService.NavigateAsync("SonhoDetalhePage", parametros);
        }
    }
}
