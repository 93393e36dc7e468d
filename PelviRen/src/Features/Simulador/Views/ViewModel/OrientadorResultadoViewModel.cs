/*
 * Shows the titles from an advisor response, fills each with the current rates, maturity date and
 * minimum amount taken from the general titles list, and lets the user open details, simulate or
 * invest from any of them. On a new navigation, OnNavigatedTo stores the response from the
 * navigation parameters and then rebuilds ListaOrientadorTitulos from it. The response field is
 * the state shared between those two steps, so the rebuild must run after the field is set. Each
 * command takes the Titulo passed as its parameter and sends it to an alert, the simulation page
 * or the cart page.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class OrientadorResultadoViewModel : TDBaseViewModel, INavigatedAware
    {
        public ObservableCollection<Titulo> ListaOrientadorTitulos { get; }
        /// <summary>
        /// Set only in OnNavigatedTo on a new navigation. MontaTitulosResultadoOrientador reads its
        /// ListaTitulos, so the rebuild cannot run before this field holds a value.
        /// </summary>
        InvestmentAdvisorResponse response;
        readonly IGetTitulosGeraisUseCase _getTitulosGeraisUseCase;

        /// <summary>
        /// Each read of these properties creates a new TDCommand. The Titulo each one receives is
        /// the command parameter supplied by the view.
        /// </summary>
        public TDCommand<Titulo> ExibirInfoTituloCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteDetalharTituloAsync(titulo));
        public TDCommand<Titulo> SimularCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteSimularAsync(titulo));
        public TDCommand<Titulo> InvestirCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteInvestirAsync(titulo));

        public OrientadorResultadoViewModel(
            INavigationService navigationService,
            IGetTitulosGeraisUseCase getTitulosGeraisUseCase,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            ITelemetria telemetria
            )
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosGeraisUseCase = getTitulosGeraisUseCase;
            ListaOrientadorTitulos = new ObservableCollection<Titulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a new navigation reloads the page. Coming back to it in any other mode keeps
            // the list that was already built.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                response = (InvestmentAdvisorResponse)parameters["paramOrientadorResponse"];
                await MontaTitulosResultadoOrientador();
            }
        }


        /// <summary>
        /// For each advisor title, in response order, the general list is scanned for the same
        /// name. The first match copies its data onto the advisor title, adds the title and stops
        /// the scan. Advisor titles with no match are left out. For example, advisor titles A and B
        /// against general titles B and C show only B, carrying the general list's data for B.
        /// </summary>
        async Task MontaTitulosResultadoOrientador()
        {
            await doAsync(async () =>
            {
                var ListaTitulosGeraisResponse = await _getTitulosGeraisUseCase.GetTitulosGerais();

                // The list is cleared before filling so that a rebuild replaces the items instead
                // of appending to them.
                ListaOrientadorTitulos.Clear();

                foreach (var titulo in response.ListaTitulos)
                {
                    foreach (var tituloDisponivel in ListaTitulosGeraisResponse.ListaTitulosDisponiveis)
                    {
                        // string.Equals is an exact, case-sensitive comparison, so names that
                        // differ only in case or spacing do not match.
                        if (titulo.Nome.Equals(tituloDisponivel.Titulo.Nome))
                        {
                            // These assignments change the Titulo objects inside response itself.
                            // They do not change copies.
                            titulo.IndexadorTitulo = tituloDisponivel.Titulo.IndexadorTitulo;
                            titulo.TaxaResgateAnual = tituloDisponivel.Titulo.TaxaResgateAnual;
                            titulo.TaxaInvestimentoAnual = tituloDisponivel.Titulo.TaxaInvestimentoAnual;
                            // campo reaproveitado
                            titulo.RentabilidadePrefixadaTitulo = tituloDisponivel.Titulo.ValorMinimoInvestir;
                            titulo.DataVencimento = tituloDisponivel.Titulo.DataVencimento;
                            titulo.ValorMinimoInvestir = tituloDisponivel.Titulo.ValorMinimoInvestir;
                            ListaOrientadorTitulos.Add(titulo);
                            // Leaving the inner loop at the first match keeps a name that appears
                            // twice in the general list from adding the same advisor title twice.
                            break;
                        }
                    }
                }
            });
        }



        /// <summary>
        /// Shows a plain alert with the title's name as the heading and its characteristics text as
        /// the message.
        /// </summary>
        async Task ExecuteDetalharTituloAsync(Titulo titulo)
        {
            await _pageDialogService.DisplayAlertAsync(titulo.Nome,
                                                       titulo.DetalhamentoCaracteristica,
                                                       "OK");
        }

        async Task ExecuteSimularAsync(Titulo titulo)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("paramSimuladorTitulo", titulo);

            await _navigationService.NavigateAsync("SimuladorPasso2PerguntasPage", navigationParams);
        }

        /// <summary>
        /// The cart page receives only the title's name and a flag marking that the user came from
        /// the advisor, not the Titulo object itself.
        /// </summary>
        async Task ExecuteInvestirAsync(Titulo titulo)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("paramInvestirCarrinhoOrigemSimuladorOrientador", true);
            navigationParams.Add("paramInvestirCarrinhoOrigemSimOriNomeTitulo", titulo.Nome);
            await _navigationService.NavigateAsync("InvestirCarrinhoPage", navigationParams);
        }
    }
}
