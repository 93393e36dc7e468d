/*
 * Loads the list of titles for the first step of the simulator and lets the user pick one to
 * simulate. On first arrival, or on returning from login with a marker parameter,
 * ExecuteBuscarTitulosSimuladorAsync fetches two responses and copies rate, index, maturity and
 * minimum-investment data from the general list onto the matching simulator titles by name. It
 * then drops titles whose minimum investment is not positive, sorts the rest by index code and
 * fills the bound collection. Finally it flags the first title of each run of equal investor
 * profiles. Picking a title sends that title object to the questions page under the key
 * paramSimuladorTitulo.
 */
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Navigation;
using Prism.Services;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorPasso1TitulosViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IGetTitulosSimuladorUseCase _getTitulosSimuladorUseCase;
        private readonly IGetTitulosGeraisUseCase _getTitulosGeraisUseCase;

        /// <summary>
        /// Bound collection created once in the constructor and then cleared and refilled on each
        /// load, never replaced, so bindings keep the same instance.
        /// </summary>
        public ObservableCollection<Titulo> ListaSimuladorTitulos { get; }

        /// <summary>
        /// Each read of this property builds a new command that passes the tapped title to
        /// ExecuteSimularAsync.
        /// </summary>
        public TDCommand<Titulo> SimularCommand => new TDCommand<Titulo>(async (titulo) =>
        {
            await ExecuteSimularAsync(titulo);
        });

        public SimuladorPasso1TitulosViewModel(
            INavigationService navigationService, IDadosSettings dadosSettings,
            IGetTitulosSimuladorUseCase getTitulosSimuladorUseCase, IGetTitulosGeraisUseCase getTitulosGeraisUseCase,
            IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService,
            pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosSimuladorUseCase = getTitulosSimuladorUseCase;
            _getTitulosGeraisUseCase = getTitulosGeraisUseCase;

            ListaSimuladorTitulos = new ObservableCollection<Titulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reloads only on a fresh push or on a back navigation that carries paramBackOrigemLogin;
        /// any other back navigation keeps the list already on screen.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            //Apenas quando vai efetivamente para a página sem estar na pilha de navegação
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                await ExecuteBuscarTitulosSimuladorAsync();
            }
            //Quando volta da página de Login pelo botão 'Voltar'
            else if (parameters.GetNavigationMode() == NavigationMode.Back &&
                parameters.ContainsKey("paramBackOrigemLogin"))
            {
                await ExecuteBuscarTitulosSimuladorAsync();
            }
        }

        private async Task ExecuteBuscarTitulosSimuladorAsync()
        {
            // The load runs inside the base class's doAsync, and the collection is cleared before
            // the two requests, so a reload never appends to old items.
            await doAsync(async () =>
            {
                //Limpar antes
                ListaSimuladorTitulos.Clear();

                //Busca o preço unitário
                TreasuryBondsSimulatorResponse titulosSimulador = await _getTitulosSimuladorUseCase.GetTitulosSimulador();

                //Parela info
                TreasuryBondsInfoResponse titulosInfo = await _getTitulosGeraisUseCase.GetTitulosGerais();

                // Titles are matched by exact name. Each simulator title takes its data from the
                // first general entry with the same Nome, and the inner break stops the scan
                // there. Titles with no match keep the values they came with.
                foreach (Titulo tituloSimulador in titulosSimulador.ListaTitulos)
                {
                    foreach (TituloDisponivel tituloInfo in titulosInfo.ListaTitulosDisponiveis)
                    {
                        if (tituloSimulador.Nome.Equals(tituloInfo.Titulo.Nome))
                        {
                            tituloSimulador.IndexadorTitulo = tituloInfo.Titulo.IndexadorTitulo;
                            tituloSimulador.TaxaResgateAnual = tituloInfo.Titulo.TaxaResgateAnual;
                            tituloSimulador.TaxaInvestimentoAnual = tituloInfo.Titulo.TaxaInvestimentoAnual;
                            tituloSimulador.RentabilidadePrefixadaTitulo = tituloInfo.Titulo.ValorMinimoInvestir;
                            tituloSimulador.DataVencimento = tituloInfo.Titulo.DataVencimento;
                            tituloSimulador.ValorMinimoInvestir = tituloInfo.Titulo.ValorMinimoInvestir;

                            // The investor profile string is chosen from the index code. SELIC and
                            // IGPM share one value, PREFIXADO gets another, and every other code
                            // falls back to "IPCA".
                            switch (tituloInfo.Titulo.IndexadorTitulo.Codigo)
                            {
                                case Indexador.SELIC:
                                    tituloSimulador.PerfilInvestidor = "POF";
                                    break;
                                case Indexador.IGPM:
                                    tituloSimulador.PerfilInvestidor = "POF";
                                    break;
                                case Indexador.PREFIXADO:
                                    tituloSimulador.PerfilInvestidor = "PRF";
                                    break;
                                default:
                                    tituloSimulador.PerfilInvestidor = "IPCA";
                                    break;
                            }
                            break;
                        }
                    }
                }

                //Ordena trazendo e;imina títulos bloqueados para venda
                foreach (Titulo tituloSimulador in titulosSimulador.ListaTitulos
                        .Where(x => x.ValorMinimoInvestir > 0)
                        .OrderBy(x => x.IndexadorTitulo.Codigo).ToList())
                {
                    // Only titles with ValorMinimoInvestir above zero reach the list, in ascending
                    // IndexadorTitulo.Codigo order. ToList materialises the query before the
                    // collection is filled.
                    ListaSimuladorTitulos.Add(tituloSimulador);
                }

                // Marks group headers: the first title of each consecutive run of equal
                // PerfilInvestidor gets PerfilInvestidorHabilitado true, and later ones get false.
                // For profiles [A, A, B, A] the flags are true, false, true, true, so correct
                // grouping depends on the index-code sort keeping equal profiles together.
                var perfilInvestidor = "";
                foreach (Titulo tituloSimulador in ListaSimuladorTitulos)
                {
                    if (!tituloSimulador.PerfilInvestidor.Equals(perfilInvestidor))
                    {
                        tituloSimulador.PerfilInvestidorHabilitado = true;
                        perfilInvestidor = tituloSimulador.PerfilInvestidor;
                    }
                    else
                    {
                        tituloSimulador.PerfilInvestidorHabilitado = false;
                    }
                }
            });
        }

        /// <summary>
        /// Passes the chosen title object itself to the questions page; the later steps read it
        /// back from paramSimuladorTitulo.
        /// </summary>
        private async Task ExecuteSimularAsync(Titulo titulo)
        {
            var navPar = new NavigationParameters();
            navPar.Add("paramSimuladorTitulo", titulo);
            await _navigationService.NavigateAsync("SimuladorPasso2PerguntasPage", navPar);
        }
    }
}
