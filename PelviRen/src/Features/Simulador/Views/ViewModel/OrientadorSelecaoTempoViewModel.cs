/*
 * Loads the investment terms offered by the advisor flow and lists only those with an associated
 * title. It passes the term the user picks to the remuneration page under
 * paramSimuladorPrazoSelecionado. The coupon selection view model reads its term from that same
 * key. The list is reloaded on every arrival and always cleared first.
 */
using Prism.Navigation;
using Prism.Services;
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
    public class OrientadorSelecaoTempoViewModel : TDBaseViewModel, INavigatedAware
    {
        Orientador _prazoOrientador;
        readonly IGetPrazosInvestimentoUseCase _getPrazosInvestimentoUseCase;

        public ObservableCollection<Orientador> ListaPrazosOrientador { get; }
        public Orientador PrazoOrientadorSelectedItem
        {
            get
            {
                return _prazoOrientador;
            }
            set
            {
                if (_prazoOrientador != value)
                {
                    SetProperty(ref _prazoOrientador, value);
                }
            }
        }

        /// <summary>
        /// The command parameter is the term chosen in the view and goes straight to
        /// ExecuteAvancar.
        /// </summary>
        public TDCommand<Orientador> AvancarCommand => new TDCommand<Orientador>(async (orientador) => await ExecuteAvancar(orientador));

        public OrientadorSelecaoTempoViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            IGetPrazosInvestimentoUseCase getPrazosInvestimentoUseCase,
            ITelemetria telemetria
            )
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getPrazosInvestimentoUseCase = getPrazosInvestimentoUseCase;
            ListaPrazosOrientador = new ObservableCollection<Orientador>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// There is no navigation-mode check here, so coming back to this page fetches the terms
        /// again. The Clear in the load keeps the list from doubling.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            await CarregarListaPrazosOrientador();
        }

        async Task CarregarListaPrazosOrientador()
        {
            await doAsync(async () =>
            {
                var response = await _getPrazosInvestimentoUseCase.GetPrazosInvestimento();
                // When this check returns true the load stops before Clear, so the list shown
                // earlier is left untouched.
                if (await Orientador_ConexaoCaiuAsync(response))
                {
                    return;
                }

                ListaPrazosOrientador.Clear();

                // Terms without an associated title are skipped, so the list can be empty even
                // when the service returns entries.
                foreach (var item in response.ListaOrientador)
                {
                    if (item.PossuiTituloAssociado)
                    {
                        ListaPrazosOrientador.Add(item);
                    }
                };
            });
        }

        /// <summary>
        /// Only the chosen term is passed on. The next page receives it as its
        /// paramSimuladorPrazoSelecionado parameter.
        /// </summary>
        async Task ExecuteAvancar(Orientador prazoOrientador)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("paramSimuladorPrazoSelecionado", prazoOrientador);
            await _navigationService.NavigateAsync("OrientadorSelecaoRemuneracaoPage", navigationParams);
        }
    }
}
