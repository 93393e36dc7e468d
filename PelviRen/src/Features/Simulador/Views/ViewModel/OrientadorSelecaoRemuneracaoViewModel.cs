/*
 * Runs the remuneration step of the advisor flow. Each time the page is entered, it loads
 * remuneration options for the chosen term and keeps only those with an associated bond. The
 * advance command takes the chosen remuneration and loads the coupon options for that term and
 * investor profile, again keeping only those with a bond. It then either fetches the suggested
 * bonds at once or moves on to the coupon page. Both loads read
 * PrazoSelecionado.Titulo.PrazoInvestimento, so PrazoSelecionado must be set in OnNavigatedTo
 * before either runs. Both loads run through the base class's doAsync.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class OrientadorSelecaoRemuneracaoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Bound list of remuneration options, cleared and refilled on each arrival at the page.
        /// </summary>
        public ObservableCollection<Orientador> ListaRemuneracao { get; }
        private Orientador _remuneracao;
        public Orientador RemuneracaoSelectedItem
        {
            get { return _remuneracao; }
            set
            {
                if (_remuneracao != value)
                {
                    SetProperty(ref _remuneracao, value);
                }
            }
        }

        private Orientador _tipoCupom;
        public ObservableCollection<Orientador> ListaTipoCupom { get; set; }
        public Orientador TipoCupomSelectedItem
        {
            get { return _tipoCupom; }
            set
            {
                if (_tipoCupom != value)
                {
                    SetProperty(ref _tipoCupom, value);
                }
            }
        }

        /// <summary>
        /// Set only on the first arrival and kept after that, so coming back from a later page
        /// reuses the term already chosen.
        /// </summary>
        private Orientador PrazoSelecionado { get; set; }
        private readonly IGetTitulosOrientadorUseCase _getTitulosOrientadorUseCase;
        private readonly IGetRemuneracaoOrientadorUseCase _getRemuneracaoOrientadorUseCase;
        private readonly IGetCupomInvestimentoOrientadorUseCase _getCupomInvestimentoOrientadorUseCase;

        public TDCommand<Orientador> AvancarCommand
        {
            // A new command is built on every read, and its parameter is taken as the chosen
            // remuneration option.
            get { return new TDCommand<Orientador>(async remuneracaoSelecionada => { await CarregarListaTipoCupom(remuneracaoSelecionada); }); }
        }

        public OrientadorSelecaoRemuneracaoViewModel(INavigationService navigationService, IDadosSettings dadosSettings,
                                 IPageDialogService pageDialogService, IGetTitulosOrientadorUseCase getTitulosOrientadorUseCase,
                                 IGetRemuneracaoOrientadorUseCase getRemuneracaoOrientadorUseCase, IGetCupomInvestimentoOrientadorUseCase getCupomInvestimentoOrientadorUseCase,
                                 ITelemetria telemetria)
                                 : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getTitulosOrientadorUseCase = getTitulosOrientadorUseCase;
            _getRemuneracaoOrientadorUseCase = getRemuneracaoOrientadorUseCase;
            _getCupomInvestimentoOrientadorUseCase = getCupomInvestimentoOrientadorUseCase;
            ListaRemuneracao = new ObservableCollection<Orientador>();
            ListaTipoCupom = new ObservableCollection<Orientador>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            INavigationParameters parametros = new NavigationParameters();
            parametros.Add("paramSimuladorPrazoSelecionado", PrazoSelecionado);
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Read from the parameters only while still unset, so later arrivals ignore whatever
            // term they carry.
            if (PrazoSelecionado == null)
            {
                PrazoSelecionado = (Orientador)parameters["paramSimuladorPrazoSelecionado"];
            }
            // Runs on every arrival, including when coming back from the coupon or result pages.
            await CarregarListaRemuneracao();
        }

        private async Task CarregarListaRemuneracao()
        {
            await doAsync(async () =>
            {
                RemunerationResponse response = await _getRemuneracaoOrientadorUseCase.GetRemuneracaoOrientador(PrazoSelecionado.Titulo.PrazoInvestimento);
                // Cleared before refilling so that repeated arrivals do not leave duplicates in
                // the list.
                ListaRemuneracao.Clear();
                foreach (Orientador orientador in response.ListaOrientador)
                {
                    if (orientador.PossuiTituloAssociado)
                    {
                        ListaRemuneracao.Add(orientador);
                    }
                }
            });
        }

        private async Task CarregarListaTipoCupom(Orientador remuneracaoSelecionada)
        {
            await doAsync(async () =>
            {
                // The query combines the term from the previous page with the investor profile of
                // the chosen remuneration.
                CouponPaymentResponse response = await _getCupomInvestimentoOrientadorUseCase.GetCupomInvestimentoOrientador(
                    PrazoSelecionado.Titulo.PrazoInvestimento, remuneracaoSelecionada.Titulo.PerfilInvestidor);

                // Cleared first for the same reason as the remuneration list, since the command
                // can run again after coming back.
                ListaTipoCupom.Clear();
                foreach (Orientador orientador in response.ListaOrientador)
                {
                    if (orientador.PossuiTituloAssociado)
                    {
                        ListaTipoCupom.Add(orientador);
                    }
                }

                INavigationParameters parametros = new NavigationParameters();
                // With exactly one coupon option the coupon step is skipped and the suggested
                // bonds of that option are fetched directly. Zero or several options go to the
                // coupon page.
                if (ListaTipoCupom.Count == 1)
                {
                    // The boolean argument is true only when the single option's
                    // TipoPagamentoCupom equals "comCupom"; the response is handed to the result
                    // page as is.
                    InvestmentAdvisorResponse orientadorResponse = await _getTitulosOrientadorUseCase.GetTitulosOrientador(PrazoSelecionado.Titulo.PrazoInvestimento,
                                                                               remuneracaoSelecionada.Titulo.PerfilInvestidor, ListaTipoCupom[0].TipoPagamentoCupom.Equals("comCupom"));
                    parametros.Add("paramOrientadorResponse", orientadorResponse);
                    await _navigationService.NavigateAsync("OrientadorResultadoPage", parametros);
                }
                else
                {
                    // The coupon page receives both earlier choices, the term and the
                    // remuneration, as parameters.
                    parametros.Add("paramSimuladorPrazoSelecionado", PrazoSelecionado);
                    parametros.Add("paramSimuladorRemuneracaoSelecionada", remuneracaoSelecionada);
                    await _navigationService.NavigateAsync("OrientadorSelecaoCupomPage", parametros);
                }
            });
        }
    }
}
