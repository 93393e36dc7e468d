/*
 * Shows the result of a finished simulation from values computed elsewhere. On a new navigation it
 * reads the title, the pre-formatted amounts and date, the result rows, the simulator type and the
 * monthly-contribution flag from the navigation parameters. The type and flag become six booleans
 * through SetaTiposComSemAportes. The rows fill ListaDadosResultadoSimulacaoPadrao, and any
 * product name outside a fixed set is replaced by a generic label. Nothing is calculated or
 * formatted here; every string is displayed as received.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Servicos;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorDetalhesViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// These private properties are filled in OnNavigatedTo before SetaTiposComSemAportes reads
        /// them. If that order is reversed, the flags come from default values.
        /// </summary>
        private EnumSimuladorTipo tipoSimulador { get; set; }
        private bool comAporteMensal { get; set; }
        private Titulo titulo { get; set; }

        public ObservableCollection<TituloSimulacao> ListaDadosResultadoSimulacaoPadrao { get; }

        private bool _isInvestir;
        /// <summary>
        /// Set only by SetaTiposComSemAportes. Since tipoSimulador can equal only one value, at
        /// most one of IsInvestir and IsResgatar is true, and both are false for any other
        /// EnumSimuladorTipo value.
        /// </summary>
        public bool IsInvestir
        {
            get
            {
                return _isInvestir;
            }
            set
            {
                SetProperty(ref _isInvestir, value);
            }
        }

        private bool _isResgatar;
        public bool IsResgatar
        {
            get
            {
                return _isResgatar;
            }
            set
            {
                SetProperty(ref _isResgatar, value);
            }
        }

        /// <summary>
        /// These four flags combine type and contribution. For each pair of type and flag, at most
        /// one of the four is true.
        /// </summary>
        private bool _isInvestirComAporteMensal;
        public bool IsInvestirComAporteMensal
        {
            get
            {
                return _isInvestirComAporteMensal;
            }
            set
            {
                SetProperty(ref _isInvestirComAporteMensal, value);
            }
        }

        private bool _isInvestirSemAporteMensal;
        public bool IsInvestirSemAporteMensal
        {
            get
            {
                return _isInvestirSemAporteMensal;
            }
            set
            {
                SetProperty(ref _isInvestirSemAporteMensal, value);
            }
        }

        private bool _isResgatarComAporteMensal;
        public bool IsResgatarComAporteMensal
        {
            get
            {
                return _isResgatarComAporteMensal;
            }
            set
            {
                SetProperty(ref _isResgatarComAporteMensal, value);
            }
        }

        private bool _isResgatarSemAporteMensal;
        public bool IsResgatarSemAporteMensal
        {
            get
            {
                return _isResgatarSemAporteMensal;
            }
            set
            {
                SetProperty(ref _isResgatarSemAporteMensal, value);
            }
        }

        /// <summary>
        /// NomeTitulo, AnoTitulo and CorTitulo are copied from the received Titulo. The remaining
        /// strings come straight from parameters that were already formatted.
        /// </summary>
        private string _nomeTitulo;
        public string NomeTitulo
        {
            get
            {
                return _nomeTitulo;
            }
            set
            {
                SetProperty(ref _nomeTitulo, value);
            }
        }

        private string _dataResgateFormatada;
        public string DataResgateFormatada
        {
            get
            {
                return _dataResgateFormatada;
            }
            set
            {
                SetProperty(ref _dataResgateFormatada, value);
            }
        }

        private string _valorInicialInvestidoFormatado;
        public string ValorInicialInvestidoFormatado
        {
            get
            {
                return _valorInicialInvestidoFormatado;
            }
            set
            {
                SetProperty(ref _valorInicialInvestidoFormatado, value);
            }
        }

        private string _valorTotalInvestidoFormatado;
        public string ValorTotalInvestidoFormatado
        {
            get
            {
                return _valorTotalInvestidoFormatado;
            }
            set
            {
                SetProperty(ref _valorTotalInvestidoFormatado, value);
            }
        }

        private string _valorResgateBrutoPretendidoFormatado;
        public string ValorResgateBrutoPretendidoFormatado
        {
            get
            {
                return _valorResgateBrutoPretendidoFormatado;
            }
            set
            {
                SetProperty(ref _valorResgateBrutoPretendidoFormatado, value);
            }
        }

        private string _valorAporteMensalFormatado;
        public string ValorAporteMensalFormatado
        {
            get
            {
                return _valorAporteMensalFormatado;
            }
            set
            {
                SetProperty(ref _valorAporteMensalFormatado, value);
            }
        }

        private string _anoTitulo;
        public string AnoTitulo
        {
            get { return _anoTitulo; }
            set
            {
                SetProperty(ref _anoTitulo, value);
            }
        }

        private string _corTitulo;
        public string CorTitulo
        {
            get { return _corTitulo; }
            set
            {
                SetProperty(ref _corTitulo, value);
            }
        }

        public SimuladorDetalhesViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            ITelemetria telemetria)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            ListaDadosResultadoSimulacaoPadrao = new ObservableCollection<TituloSimulacao>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
        
        /// <summary>
        /// Only a new navigation reloads. Returning to the page in another mode keeps the values
        /// shown before.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The title must be present, because its properties are read on the next lines.
                titulo = (Titulo) parameters["paramSimuladorTitulo"];

                NomeTitulo = titulo.NomeTituloFormatado;
                AnoTitulo = titulo.AnoTitulo;
                CorTitulo = titulo.CorTitulo;
                // The casts require each parameter to hold a string. A value of any other type
                // throws InvalidCastException, and the keys must match the ones the sending page
                // uses.
                ValorInicialInvestidoFormatado = (string) parameters["paramSimuladorValorIniInvest"];
                ValorTotalInvestidoFormatado = (string) parameters["paramSimuladorValorTotalInvest"];
                ValorAporteMensalFormatado = (string) parameters["paramSimuladorValorAplicMensalInvest"];
                ValorResgateBrutoPretendidoFormatado = (string) parameters["paramSimuladorValorResg"];
                DataResgateFormatada = (string) parameters["paramSimuladorDataResg"];

                // The cast needs the sender to pass a List<TituloSimulacao> itself. Another
                // collection type fails to cast even if it holds the same items.
                var tmpListaDadosResultadoSimulacaoPadrao = (List<TituloSimulacao>) parameters["paramSimuladorListaDadosPadrao"];
                tipoSimulador = (EnumSimuladorTipo) parameters["paramSimuladorTipo"];
                // Unboxing to bool throws if the parameter is null or is not a bool, so the sender
                // must always include this flag.
                comAporteMensal = (bool) parameters["paramSimuladorTipoComAporte"];

                // Both calls read only fields set above, so they can run only after all parameters
                // have been read.
                SetaTiposComSemAportes();
                MontaListaDadosResultadoSimulacaoPadrao(tmpListaDadosResultadoSimulacaoPadrao);
            }
        }

        /// <summary>
        /// Each row's name is compared exactly against four product names, and every other name
        /// becomes "Título". For example, a row named "CDB" keeps its name while a row named "XYZ"
        /// is shown as "Título". The renaming is applied to the received TituloSimulacao objects in
        /// place, so the list passed by the sender changes too.
        /// </summary>
        private void MontaListaDadosResultadoSimulacaoPadrao(List<TituloSimulacao> listaTitulosSimulacao)
        {
            // Clearing first keeps a repeated new navigation from stacking rows from earlier
            // results.
            ListaDadosResultadoSimulacaoPadrao.Clear();
            foreach (var item in listaTitulosSimulacao)
            {
                if (item.Titulo.Nome != "LCI/LCA" &&
                    item.Titulo.Nome != "Poupança" &&
                    item.Titulo.Nome != "CDB" &&
                    item.Titulo.Nome != "Fundo DI")
                {
                    item.Titulo.Nome = "Título";
                }

                ListaDadosResultadoSimulacaoPadrao.Add(item);
            }
        }

        /// <summary>
        /// For example, with RESGATAR and no monthly contribution, IsResgatar and
        /// IsResgatarSemAporteMensal become true and the other four become false.
        /// </summary>
        private void SetaTiposComSemAportes()
        {
            IsInvestir = tipoSimulador == EnumSimuladorTipo.INVESTIR;
            IsResgatar = tipoSimulador == EnumSimuladorTipo.RESGATAR;

            IsInvestirComAporteMensal = IsInvestir && comAporteMensal;
            IsInvestirSemAporteMensal = IsInvestir && !comAporteMensal;

            IsResgatarComAporteMensal = IsResgatar && comAporteMensal;
            IsResgatarSemAporteMensal = IsResgatar && !comAporteMensal;
        }
    }
}
