/*
 * Runs one step of a simulator screen: it receives a title object and a future redemption value
 * through Prism navigation, shows the title's details through bindable properties, and sends the
 * user-entered monthly contribution to a simulation use case when the simulate command runs. The
 * flow is OnNavigatedTo first, then SimularCommand. The command reads the titulo and
 * valorResgatarFuturo fields that OnNavigatedTo stored from the previous step. After the
 * simulation call returns, the inputs are saved to session data and the response goes to the
 * result page.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorPasso5AporteMensalViewModel : TDBaseViewModel, INavigatedAware
    {
        string _nomeTitulo;
        string _anoTitulo;
        string _rentabilidadeAnual;
        string _vencimentoTitulo;
        string _valorAporteInformado;
        string _corTitulo;
        /// <summary>
        /// Both fields are set only in OnNavigatedTo and read in ExecuteSimular, so the command
        /// depends on a prior New navigation.
        /// </summary>
        Titulo titulo;
        string valorResgatarFuturo;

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

        public string RentabilidadeAnualTitulo
        {
            get { return _rentabilidadeAnual; }
            set { SetProperty(ref _rentabilidadeAnual, value); }
        }

        public string VencimentoTitulo
        {
            get { return _vencimentoTitulo; }
            set { SetProperty(ref _vencimentoTitulo, value); }
        }
        public string ValorAporteInformado
        {
            get { return _valorAporteInformado; }
            set { SetProperty(ref _valorAporteInformado, value); }
        }

        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }

        /// <summary>
        /// The getter builds a new TDCommand on every read, and each instance wraps the same
        /// ExecuteSimular call.
        /// </summary>
        public TDCommand SimularCommand => new TDCommand(async () =>
        {
            await ExecuteSimular();
        });

        readonly IDadosSessao _dadosSessao;
        readonly IPostSimularUseCase _postSimularUseCase;

        public SimuladorPasso5AporteMensalViewModel(INavigationService navigationService, IDadosSettings dadosSettings, IPostSimularUseCase postSimularUseCase, IDadosSessao dadosSessao, IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _postSimularUseCase = postSimularUseCase;
            _dadosSessao = dadosSessao;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Values load only on first arrival at the page, so returning from the result page
            // keeps the previously stored title and redemption value.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                titulo = (Titulo)parameters["paramSimuladorTitulo"];
                valorResgatarFuturo = (string)parameters["paramSimuladorValorResg"];

                NomeTitulo = titulo.NomeTituloFormatado;
                AnoTitulo = titulo.AnoTitulo;
                CorTitulo = titulo.CorTitulo;

                RentabilidadeAnualTitulo = titulo.RentabilidadeTituloFormatada;
                VencimentoTitulo = titulo.DataVencimentoFormatada;
            }
        }

        private async Task ExecuteSimular()
        {
            await doAsync(async () =>
            {
                // The single entered value serves both as the initial amount sent to the use case
                // and as the monthly contribution saved to session.
                var valorInicialInformado = ValorAporteInformado;

                // The null argument and the two Simulacao constants select a monthly-contribution
                // application with a redemption-type simulation.
                var resultadoSimulacao = await _postSimularUseCase.SimularInvestimento(titulo.Codigo, null, valorResgatarFuturo, valorInicialInformado, Simulacao.TP_APLICACAO_APORTES_MENSAIS, Simulacao.TP_SIMULACAO_RESGATE);

                // ComAporteMensal and the RESGATAR type mirror the parameters sent to the result
                // page, so the session record and navigation stay consistent.
                var ultimosDadosSimulacao = new DadosSessaoSimulacao
                {
                    ValorAporteMensal = valorInicialInformado,
                    ValorBrutoResgate = valorResgatarFuturo,
                    ValorInicial = valorInicialInformado,
                    ComAporteMensal = true,
                    TipoSimulador = EnumSimuladorTipo.RESGATAR
                };

                // Saving happens only after the simulation call returns, so a failed call stores
                // nothing.
                _dadosSessao.SalvarUltimosDadosSimulacao(ultimosDadosSimulacao);

                // The result page reads these keys, and the title object is passed on unchanged.
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("paramSimuladorTitulo", titulo);
                navigationParameters.Add("paramSimuladorResponse", resultadoSimulacao);
                navigationParameters.Add("paramSimuladorTipo", EnumSimuladorTipo.RESGATAR);
                navigationParameters.Add("paramSimuladorTipoComAporte", true);

                await _navigationService.NavigateAsync("SimuladorResultadoPage", navigationParameters);
            });
        }
    }
}
