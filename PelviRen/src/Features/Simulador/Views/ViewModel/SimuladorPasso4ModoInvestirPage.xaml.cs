/*
 * Fourth step of the redeem path: once a future redeem amount is set, offers either a single
 * application or monthly contributions. On a fresh navigation it reads the title and the redeem
 * amount string passed by the redeem step. Single application calls the simulation use case at
 * once with only the redeem amount, saves the inputs in the session and opens the result page. The
 * monthly option makes no call and forwards the same title and amount to the monthly-contribution
 * page.
 */
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Servicos;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorPasso4ModoInvestirViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _nomeTitulo;
        private string _anoTitulo;
        private string _rentabilidadeAnual;
        private string _vencimentoTitulo;
        private string _corTitulo;

        private Titulo titulo;
        /// <summary>
        /// Redeem amount as typed in the previous step. It is sent to the API and stored in the
        /// session unchanged.
        /// </summary>
        private string valorResgatarFuturo;

        private readonly IDadosSessao _dadosSessao;
        private readonly IPostSimularUseCase _postSimularUseCase;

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

        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }

        /// <summary>
        /// Each read creates a new command. The two commands split the flow between an immediate
        /// simulation and a further input step.
        /// </summary>
        public TDCommand AplicacaoUnicaCommand => new TDCommand(async () =>
        {
            await ExecutarAplicacaoUnica();
        });

        public TDCommand AporteMensalCommand => new TDCommand(async () =>
        {
            await ExecutarComAporte();
        });
        

        public SimuladorPasso4ModoInvestirViewModel(INavigationService navigationService, 
            IDadosSettings dadosSettings, IPostSimularUseCase postSimularUseCase, 
            IDadosSessao dadosSessao,IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, 
            pageDialogService, telemetria, dadosSettings)
        {
            _postSimularUseCase = postSimularUseCase;
            _dadosSessao = dadosSessao;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Both values are cast from the parameters only on a fresh push. The string cast accepts
        /// null, while a value of any other type throws.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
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

        private async Task ExecutarAplicacaoUnica()
        {
            //Chama no Background
            await doAsync(async () =>
            {
                //Formata valores
                string valorInicialInvestimento = null;
                // A single-application redeem simulation has no monthly or initial amount, so both
                // are null and only the target redeem amount drives the result.
                string tipoAplicacao = Simulacao.TP_APLICACAO_UNICA;
                string tipoInvestimento = Simulacao.TP_SIMULACAO_RESGATE;

                var simularResponse = await _postSimularUseCase.SimularInvestimento(titulo.Codigo,
                    null, valorResgatarFuturo, valorInicialInvestimento, tipoAplicacao, tipoInvestimento);

                //Guarda os últimos valores utilizados na simulação na sessão
                var dadosSessaoSimulacao = new DadosSessaoSimulacao
                {
                    ValorAporteMensal = null,
                    ValorBrutoResgate = valorResgatarFuturo,
                    ValorInicial = null,
                    //Aplicação única
                    ComAporteMensal = false,
                    TipoSimulador = EnumSimuladorTipo.RESGATAR
                };
                // Saved only after the API call returns, with ComAporteMensal false and RESGATAR,
                // so the session records this run as a single-application redeem.
                _dadosSessao.SalvarUltimosDadosSimulacao(dadosSessaoSimulacao);

                // Uses the same keys as the invest path's result navigation, with the kind fixed
                // to RESGATAR and the monthly flag fixed to false.
                var navPar = new NavigationParameters();
                navPar.Add("paramSimuladorTitulo", titulo);
                navPar.Add("paramSimuladorResponse", simularResponse);
                navPar.Add("paramSimuladorTipo", EnumSimuladorTipo.RESGATAR);
                navPar.Add("paramSimuladorTipoComAporte", false);
                await _navigationService.NavigateAsync("SimuladorResultadoPage", navPar);
            });
        }

        /// <summary>
        /// No API call here. The monthly-contribution page receives the title and the redeem amount
        /// under the same keys this page read them from.
        /// </summary>
        private async Task ExecutarComAporte()
        {
            var navPar = new NavigationParameters();
            navPar.Add("paramSimuladorTitulo", titulo);
            navPar.Add("paramSimuladorValorResg", valorResgatarFuturo);
            await _navigationService.NavigateAsync("SimuladorPasso5AporteMensalPage", navPar);
        }
    }
}
