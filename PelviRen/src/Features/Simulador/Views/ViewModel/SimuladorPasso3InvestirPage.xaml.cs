/*
 * Third step of the invest path: collects an initial amount and an optional monthly amount for the
 * chosen title, calls the simulation use case and opens the result page. The title comes from
 * paramSimuladorTitulo on a fresh navigation and also fills the header properties. ExecuteSimular
 * picks single or monthly application based on whether a monthly amount was typed, and sends both
 * amounts as raw strings. It then stores the inputs in the session and navigates with the title,
 * the response, the simulator kind and the monthly flag.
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
    public class SimuladorPasso3InvestirViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Must be set by OnNavigatedTo before ExecuteSimular runs, because the simulation call
        /// reads its Codigo.
        /// </summary>
        private Titulo titulo;

        private readonly IDadosSessao _dadosSessao;
        private readonly IPostSimularUseCase _postSimularUseCase;

        private string _nomeTitulo;
        private string _anoTitulo;
        private string _rentabilidadeAnual;
        private string _vencimentoTitulo;
        private string _valorInicialInvestirInformado;
        private string _valorAplicacaoMensalInvestirInformado;
        private string _corTitulo;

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

        public string ValorInicialInvestirInformado
        {
            get { return _valorInicialInvestirInformado; }
            set { SetProperty(ref _valorInicialInvestirInformado, value); }
        }

        public string ValorAplicacaoMensalInvestirInformado
        {
            get { return _valorAplicacaoMensalInvestirInformado; }
            set { SetProperty(ref _valorAplicacaoMensalInvestirInformado, value); }
        }

        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }

        /// <summary>
        /// Each read creates a new command that runs ExecuteSimular.
        /// </summary>
        public TDCommand SimularCommand => new TDCommand(async () =>
        {
            await ExecuteSimular();
        });

        public SimuladorPasso3InvestirViewModel(INavigationService navigationService, 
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
        /// Only a fresh push sets the title and the headers; returning from the result page keeps
        /// the amounts already typed.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                titulo = (Titulo)parameters["paramSimuladorTitulo"];
                NomeTitulo = titulo.NomeTituloFormatado;
                AnoTitulo = titulo.AnoTitulo;
                CorTitulo = titulo.CorTitulo;
                RentabilidadeAnualTitulo = titulo.RentabilidadeTituloFormatada;
                VencimentoTitulo = titulo.DataVencimentoFormatada;
            }
        }

        /// <summary>
        /// Clears both typed amounts.
        /// </summary>
        private void LimparValores()
        {
            ValorInicialInvestirInformado = null;
            ValorAplicacaoMensalInvestirInformado = null;
        }

        private async Task ExecuteSimular()
        {
            await doAsync(async () =>
            {
                //Formata valores
                string comAporteMensalStr = IsTipoComAporte() ? Simulacao.TP_APLICACAO_APORTES_MENSAIS : Simulacao.TP_APLICACAO_UNICA;
                // Invest simulations always use the application simulation type; only the
                // application mode varies with the monthly amount. The redeem amount is sent as
                // null on this path.
                string tipoInvestimento = Simulacao.TP_SIMULACAO_APLICACAO;

                //Chama API
                var simularResponse = await _postSimularUseCase.SimularInvestimento(titulo.Codigo,
                ValorAplicacaoMensalInvestirInformado, null, ValorInicialInvestirInformado, comAporteMensalStr, tipoInvestimento);

                //Guarda os últimos valores utilizados na simulação na sessão
                var dadosSessaoSimulacao = new DadosSessaoSimulacao
                {
                    ValorAporteMensal = ValorAplicacaoMensalInvestirInformado,
                    ValorInicial = ValorInicialInvestirInformado,
                    ComAporteMensal = IsTipoComAporte(),
                    TipoSimulador = EnumSimuladorTipo.INVESTIR
                };
                // The session is written only after the API call returns, so a call that throws
                // leaves the previously saved simulation in place and does not navigate.
                _dadosSessao.SalvarUltimosDadosSimulacao(dadosSessaoSimulacao);

                // The result page reads these four keys. The monthly flag is recomputed from the
                // same field, so it matches the mode sent to the API.
                var navPar = new NavigationParameters();
                navPar.Add("paramSimuladorTitulo", titulo);
                navPar.Add("paramSimuladorResponse", simularResponse);
                navPar.Add("paramSimuladorTipo", EnumSimuladorTipo.INVESTIR);
                navPar.Add("paramSimuladorTipoComAporte", IsTipoComAporte());
                await _navigationService.NavigateAsync("SimuladorResultadoPage", navPar);
            });
        }

        /// <summary>
        /// Returns true for any non-empty text, including whitespace or "0". For "" or null the
        /// simulation is a single application.
        /// </summary>
        private bool IsTipoComAporte()
        {
            return !string.IsNullOrEmpty(ValorAplicacaoMensalInvestirInformado);
        }
    }
}
