/*
 * Shows the details of one bond chosen for simulation and starts the simulation flow for it. On
 * first arrival (navigation mode New), OnNavigatedTo reads the Titulo passed under
 * "paramSimuladorTitulo", keeps it in titulo and copies its preformatted texts into bindable
 * string properties. Later arrivals, such as coming back from the next step, leave those values as
 * they are. SimularCommand then forwards that same Titulo under the same key to
 * SimuladorPasso2PerguntasPage, so OnNavigatedTo must have run in New mode before the command is
 * used.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Investir.Views.ViewModel
{
    /// <summary>
    /// InvestirSimuladorDetalheViewModel.
    /// </summary>
    public class InvestirSimuladorDetalheViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Bond received on navigation, kept so that ExecuteSimularAsync can pass the same object
        /// onward; it stays null until OnNavigatedTo has run in New mode.
        /// </summary>
        private Titulo titulo;
        private string _nomeTitulo;
        private string _anoTitulo;
        private string _corTitulo;
        private string _precoUnitario;
        private string _rentabilidadeAnual;
        private string _valorMinimoInvestir;
        private string _dataVencimento;
        private string _pagamentoJuros;
        private string _taxaB3;
        private string _impostoRenda;
        private string _taxaIOF;
        private string _horarioFuncionamento;
        private string _tempoLiquidacao;
        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// Obtém o nome título.
        /// </summary>
        public string NomeTitulo
        {
            get { return _nomeTitulo; }
            set
            {
                SetProperty(ref _nomeTitulo, value);
            }
        }
        /// <summary>
        /// Obtém o ano título.
        /// </summary>
        public string AnoTitulo
        {
            get { return _anoTitulo; }
            set
            {
                SetProperty(ref _anoTitulo, value);
            }
        }
        /// <summary>
        /// Obtém o cor título.
        /// </summary>
        public string CorTitulo
        {
            get { return _corTitulo; }
            set
            {
                SetProperty(ref _corTitulo, value);
            }
        }
        /// <summary>
        /// Obtém o preco unitario.
        /// </summary>
        public string PrecoUnitario
        {
            get { return _precoUnitario; }
            set
            {
                SetProperty(ref _precoUnitario, value);
            }
        }
        /// <summary>
        /// Obtém o rentabilidade anual.
        /// </summary>
        public string RentabilidadeAnual
        {
            get { return _rentabilidadeAnual; }
            set
            {
                SetProperty(ref _rentabilidadeAnual, value);
            }
        }
        /// <summary>
        /// Obtém o valor minimo investir.
        /// </summary>
        public string ValorMinimoInvestir
        {
            get { return _valorMinimoInvestir; }
            set
            {
                SetProperty(ref _valorMinimoInvestir, value);
            }
        }
        /// <summary>
        /// Obtém a data vencimento.
        /// </summary>
        public string DataVencimento
        {
            get { return _dataVencimento; }
            set
            {
                SetProperty(ref _dataVencimento, value);
            }
        }
        /// <summary>
        /// Obtém a pagamento juros.
        /// </summary>
        public string PagamentoJuros
        {
            get { return _pagamentoJuros; }
            set
            {
                SetProperty(ref _pagamentoJuros, value);
            }
        }
        /// <summary>
        /// Obtém a taxa b3.
        /// </summary>
        public string TaxaB3
        {
            get { return _taxaB3; }
            set
            {
                SetProperty(ref _taxaB3, value);
            }
        }
        /// <summary>
        /// Obtém o imposto renda.
        /// </summary>
        public string ImpostoRenda
        {
            get { return _impostoRenda; }
            set
            {
                SetProperty(ref _impostoRenda, value);
            }
        }
        /// <summary>
        /// Obtém a taxa iof.
        /// </summary>
        public string TaxaIOF
        {
            get { return _taxaIOF; }
            set
            {
                SetProperty(ref _taxaIOF, value);
            }
        }
        /// <summary>
        /// Obtém o horario funcionamento.
        /// </summary>
        public string HorarioFuncionamento
        {
            get { return _horarioFuncionamento; }
            set
            {
                SetProperty(ref _horarioFuncionamento, value);
            }
        }
        /// <summary>
        /// Obtém o tempo liquidacao.
        /// </summary>
        public string TempoLiquidacao
        {
            get { return _tempoLiquidacao; }
            set
            {
                SetProperty(ref _tempoLiquidacao, value);
            }
        }
        /// <summary>
        /// Inicializar o comando para simular.
        /// </summary>
        public TDCommand SimularCommand
        {
            // A new TDCommand is built on every read of this property, and its lambda awaits
            // ExecuteSimularAsync so the navigation runs inside the command.
            get => new TDCommand(async () => await ExecuteSimularAsync());
        }
        /// <summary>
        /// Inicializa uma nova instancia de investir simulador detalhe view model.
        /// </summary>
        /// <param name="navigationService">O serviço de navegação.</param>
        /// <param name="dadosSettings">O dados settings.</param>
        /// <param name="dadosSessao">O dados sessao.</param>
        /// <param name="pageDialogService">O serviço de dialogo da pagina.</param>
        /// <param name="telemetria">A instância da telemetria.</param>
        public InvestirSimuladorDetalheViewModel(INavigationService navigationService, IDadosSettings dadosSettings, IDadosSessao dadosSessao, IPageDialogService pageDialogService, ITelemetria telemetria) 
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters) { }

        /// <inheritdoc />
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a fresh navigation loads the bond. When the page is shown again by going back
            // from the simulation steps, the mode is not New and the values already shown are
            // kept.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The cast expects the parameter to hold a Titulo, and a value of any other type
                // throws InvalidCastException here.
                titulo = (Titulo)parameters["paramSimuladorTitulo"];
                NomeTitulo = titulo.NomeTituloFormatado;
                AnoTitulo = titulo.AnoTitulo;
                CorTitulo = titulo.CorTitulo;
                PrecoUnitario = titulo.ValorTituloFormatada;
                RentabilidadeAnual = titulo.RentabilidadeTituloFormatada;
                ValorMinimoInvestir = titulo.ValorMinimoInvestirFormatado;
                DataVencimento = titulo.DataVencimentoFormatada;
                // Semiannual interest is shown as "Sim" when JurosSemestrais is true and as "-"
                // otherwise.
                PagamentoJuros = titulo.JurosSemestrais ? "Sim" : "-";
                // The B3 fee text is a fixed literal, the same for every bond, and is not read
                // from titulo.
                TaxaB3 = "0,20%";
                ImpostoRenda = titulo.IRPrevistoSobreRendimento;
                TaxaIOF = titulo.TaxaIOF;
                HorarioFuncionamento = titulo.HorarioFuncionamentoMercado;
                TempoLiquidacao = titulo.TempoLiquidacao;
            }
        }

        /// <summary>
        /// Passes the stored bond forward under the same key this page received it with, so the
        /// next step reads it in the same way. When it comes from InvestirViewModel, its Codigo
        /// already holds the simulator code, which that view model swapped in before navigating
        /// here.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteSimularAsync()
        {
            var navigationParams = new NavigationParameters
            {
                { "paramSimuladorTitulo", titulo }
            };
            // A relative page name pushes the step on top of this page, so going back returns here
            // with the fields still filled.
            await _navigationService.NavigateAsync("SimuladorPasso2PerguntasPage", navigationParams);
        }

    }
}
