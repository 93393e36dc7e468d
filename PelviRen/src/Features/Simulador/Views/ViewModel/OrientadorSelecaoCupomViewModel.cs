/*
 * Loads the coupon types available for a term and remuneration chosen on earlier pages and keeps
 * only those with an associated title. When the user advances, it fetches the advisor titles with
 * or without coupon and opens the result page. PrazoSelecionado and RemuneracaoSelecionada are the
 * state shared by both loads: they are read from the parameters on the first arrival, and each
 * service call takes PrazoInvestimento from the first and PerfilInvestidor from the second. The
 * coupon choice itself reaches CarregarListaTitulosOrientador as the command parameter, not
 * through TipoCupomSelectedItem.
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
    public class OrientadorSelecaoCupomViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Backing field for TipoCupomSelectedItem.
        /// </summary>
        Orientador _tipoCupom;
        readonly IGetTitulosOrientadorUseCase _getTitulosOrientadorUseCase;
        readonly IGetCupomInvestimentoOrientadorUseCase _getCupomInvestimentoOrientadorUseCase;

        private Orientador _tipoCupomSelecionadoAnterior;
        public ObservableCollection<Orientador> ListaTipoCupom { get; set; }

        public Orientador TipoCupomSelectedItem
        {
            get
            {
                return _tipoCupom;
            }
            set
            {
                if (_tipoCupom != value)
                {
                    SetProperty(ref _tipoCupom, value);
                }
            }
        }

        /// <summary>
        /// These are private and not bound to the view. They stay null until OnNavigatedTo reads
        /// them, and both loads dereference their Titulo.
        /// </summary>
        Orientador PrazoSelecionado { get; set; }
        Orientador RemuneracaoSelecionada { get; set; }

        /// <summary>
        /// The command parameter is the coupon type chosen in the view. It decides whether titles
        /// with or without coupon are requested.
        /// </summary>
        public TDCommand<Orientador> AvancarCommand => new TDCommand<Orientador>(async (orientador) => await CarregarListaTitulosOrientador(orientador));
        public OrientadorSelecaoCupomViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            IGetTitulosOrientadorUseCase getTitulosOrientadorUseCase,
            IGetCupomInvestimentoOrientadorUseCase getCupomInvestimentoOrientadorUseCase,
            ITelemetria telemetria
            )
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosOrientadorUseCase = getTitulosOrientadorUseCase;
            _getCupomInvestimentoOrientadorUseCase = getCupomInvestimentoOrientadorUseCase;
            ListaTipoCupom = new ObservableCollection<Orientador>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("paramSimuladorPrazoSelecionado", PrazoSelecionado);
            navigationParams.Add("paramSimuladorRemuneracaoSelecionada", RemuneracaoSelecionada);
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The selections are read only while both are still null, so returning from the result
            // page keeps the existing selections and list. If both stay null after reading, the
            // next arrival tries again.
            if (PrazoSelecionado == null && RemuneracaoSelecionada == null)
            {
                PrazoSelecionado = (Orientador)parameters["paramSimuladorPrazoSelecionado"];
                RemuneracaoSelecionada = (Orientador)parameters["paramSimuladorRemuneracaoSelecionada"];

                await CarregarListaTipoCupom();
            }
        }

        /// <summary>
        /// Like the other loads this one is wrapped in doAsync, so a failing service call is
        /// handled there rather than in the async void caller.
        /// </summary>
        async Task CarregarListaTipoCupom()
        {
            await doAsync(async () =>
            {
                // This call dereferences Titulo on both selections, so each received Orientador
                // must carry a Titulo.
                var Response = await _getCupomInvestimentoOrientadorUseCase.GetCupomInvestimentoOrientador(PrazoSelecionado.Titulo.PrazoInvestimento,
                                                                                                                   RemuneracaoSelecionada.Titulo.PerfilInvestidor);

                ListaTipoCupom.Clear();

                // Only entries flagged as having an associated title are kept. For example, a
                // response of three entries with one flagged false shows two options.
                foreach (var item in Response.ListaOrientador)
                {
                    if (item.PossuiTituloAssociado)
                    {
                        ListaTipoCupom.Add(item);
                    }
                };
            });
        }

        async Task CarregarListaTitulosOrientador(Orientador cupomSelecionado)
        {
            await doAsync(async () =>
            {
                // Only the exact string "comCupom" asks for titles with coupon. Any other value,
                // including one that differs only in case, requests titles without coupon.
                bool comCupom = cupomSelecionado.TipoPagamentoCupom.Equals("comCupom");

                // The same term and investor profile used for the coupon list are sent here, so
                // the titles match the options the user saw.
                var response = await _getTitulosOrientadorUseCase.GetTitulosOrientador(PrazoSelecionado.Titulo.PrazoInvestimento,
                                                                                            RemuneracaoSelecionada.Titulo.PerfilInvestidor,
                                                                                            comCupom);

                // The result view model shown here reads only paramOrientadorResponse. The three
                // selections are passed along with the response.
                var navigationParams = new NavigationParameters();
                navigationParams.Add("paramOrientadorResponse", response);
                navigationParams.Add("paramSimuladorPrazoSelecionado", PrazoSelecionado);
                navigationParams.Add("paramSimuladorRemuneracaoSelecionada", RemuneracaoSelecionada);
                navigationParams.Add("paramSimuladorCupomSelecionado", cupomSelecionado);
                // Navigation happens inside the doAsync body, so it only runs after the titles
                // response has been awaited.
                await _navigationService.NavigateAsync("OrientadorResultadoPage", navigationParams);
            });
        }
    }
}
