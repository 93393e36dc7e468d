/*
 * Second step of the simulator: shows the chosen title's display fields and offers two choices,
 * invest or redeem. On a fresh navigation it reads the title from paramSimuladorTitulo and copies
 * its formatted name, year, colour, annual return and maturity into bindable properties. Each
 * choice command forwards the same title object to the matching third-step page, either the invest
 * page or the redeem page. The class also holds input-value and selection-state properties, along
 * with helpers that set or clear them, but the navigation commands do not read any of these.
 */
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Servicos;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorPasso2PerguntasViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Title received on navigation. It stays null until OnNavigatedTo runs with
        /// NavigationMode.New, and both choice commands pass it on unchanged.
        /// </summary>
        private Titulo titulo;
        /// <summary>
        /// Selection state for the two simulation kinds. The constructor starts both flags false,
        /// and ExecuteSelectedTiposSimulacao always leaves exactly one of them true.
        /// </summary>
        private bool _isInvestir;
        private bool _isResgatar;
        private bool _exibeEntryValorInicialResgate;

        private string _nomeTitulo;
        private string _anoTitulo;
        private string _rentabilidadeAnual;
        private string _vencimentoTitulo;
        private string _valorInicialInvestirInformado;
        private string _valorAplicacaoMensalInvestirInformado;
        private string _valorTotalResgatarInformado;
        private string _valorInicialResgatarInformado;
        private string _corTitulo;

        private readonly IDadosSessao _dadosSessao;
        private readonly IPostSimularUseCase _postSimularUseCase;

        public bool IsInvestir
        {
            get { return _isInvestir; }
            set { SetProperty(ref _isInvestir, value); }
        }

        public bool IsResgatar
        {
            get { return _isResgatar; }
            set { SetProperty(ref _isResgatar, value); }
        }

        /// <summary>
        /// Set to false whenever the redeem option is selected; nothing in this class sets it to
        /// true.
        /// </summary>
        public bool ExibeEntryValorInicialResgate
        {
            get { return _exibeEntryValorInicialResgate; }
            set { SetProperty(ref _exibeEntryValorInicialResgate, value); }
        }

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

        public string ValorTotalResgatarInformado
        {
            get { return _valorTotalResgatarInformado; }
            set { SetProperty(ref _valorTotalResgatarInformado, value); }
        }

        public string ValorInicialResgatarInformado
        {
            get { return _valorInicialResgatarInformado; }
            set { SetProperty(ref _valorInicialResgatarInformado, value); }
        }

        public string CorTitulo
        {
            get { return _corTitulo; }
            set { SetProperty(ref _corTitulo, value); }
        }

        /// <summary>
        /// Each read builds a fresh command. The invest and redeem commands differ only in the page
        /// they navigate to.
        /// </summary>
        public TDCommand SelecaoQuantoInvestir => new TDCommand(async () =>
        {
            await InvestirCommand();
        });

        public TDCommand SelecaoQuantoResgatar => new TDCommand(async () =>
        {
            await ResgatarCommand();
        });

        public SimuladorPasso2PerguntasViewModel(INavigationService navigationService, 
            IDadosSettings dadosSettings, IPostSimularUseCase postSimularUseCase, IDadosSessao dadosSessao,
            IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria,
            dadosSettings)
        {
            _postSimularUseCase = postSimularUseCase;
            _dadosSessao = dadosSessao;

            IsInvestir = false;
            IsResgatar = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Only a fresh push loads the title, so a back navigation from step three leaves the
        /// earlier title and fields in place. The cast throws if the key holds something other than
        /// a Titulo.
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

        private async Task InvestirCommand()
        {
            var navPar = new NavigationParameters();
            navPar.Add("paramSimuladorTitulo", titulo);
            await _navigationService.NavigateAsync("SimuladorPasso3InvestirPage", navPar);
        }

        private async Task ResgatarCommand()
        {
            var navPar = new NavigationParameters();
            navPar.Add("paramSimuladorTitulo", titulo);
            await _navigationService.NavigateAsync("SimuladorPasso3ResgatarPage", navPar);
        }

        /// <summary>
        /// Keeps the two flags mutually exclusive. Choosing redeem also hides the initial
        /// redeem-value entry, while choosing invest leaves that flag as it was.
        /// </summary>
        private void ExecuteSelectedTiposSimulacao(bool isInvestir)
        {
            if (isInvestir)
            {
                IsInvestir = true;
                IsResgatar = false;
            }
            else
            {
                IsInvestir = false;
                IsResgatar = true;
                ExibeEntryValorInicialResgate = false;
            }
        }

        /// <summary>
        /// Resets all four typed amounts to null, covering both the invest and the redeem inputs.
        /// </summary>
        private void LimparValores()
        {
            ValorInicialInvestirInformado = null;
            ValorInicialResgatarInformado = null;
            ValorTotalResgatarInformado = null;
            ValorAplicacaoMensalInvestirInformado = null;
        }

        /// <summary>
        /// Clears only the initial redeem value and leaves the other amounts untouched.
        /// </summary>
        private void ExecuteSelectedComoAplicarResgateOpcoesAsync()
        {
            ValorInicialResgatarInformado = null;
        }
    }
}
