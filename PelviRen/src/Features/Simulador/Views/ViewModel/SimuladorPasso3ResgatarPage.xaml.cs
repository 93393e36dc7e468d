/*
 * Third step of the redeem path: asks for the total amount to redeem for the chosen title and
 * forwards it to the step that chooses how to invest. The title arrives in paramSimuladorTitulo on
 * a fresh navigation and fills the header properties. Avancar validates first and navigates only
 * when the redeem amount is present. It passes the title and the raw amount string under
 * paramSimuladorValorResg.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class SimuladorPasso3ResgatarViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _nomeTitulo;
        private string _anoTitulo;
        private string _rentabilidadeAnual;
        private string _vencimentoTitulo;
        private string _valorTotalResgatarInformado;
        /// <summary>
        /// Bound input that is neither validated nor forwarded; only the total redeem amount moves
        /// on to the next step.
        /// </summary>
        private string _valorInicialResgatarInformado;
        private string _corTitulo;

        /// <summary>
        /// Set in OnNavigatedTo and passed on unchanged by Avancar.
        /// </summary>
        private Titulo titulo;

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
        /// Built anew on every read; runs Avancar.
        /// </summary>
        public TDCommand AvancarCommand => new TDCommand(async () =>
        {
            await Avancar();
        });

        public SimuladorPasso3ResgatarViewModel(INavigationService navigationService, 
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
        /// Loads the title only on a fresh push, so a back navigation from step four keeps the
        /// amount already typed.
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
        /// Stops after the alert when validation fails. Otherwise the next page receives the amount
        /// exactly as typed, without any parsing.
        /// </summary>
        private async Task Avancar()
        {
            if (await ValidaInformacoesAsync() == false)
            {
                return;
            }
            
            var navPar = new NavigationParameters();
            navPar.Add("paramSimuladorTitulo", titulo);
            navPar.Add("paramSimuladorValorResg", ValorTotalResgatarInformado);
            await _navigationService.NavigateAsync("SimuladorPasso4ModoInvestirPage", navPar);
        }

        /// <summary>
        /// Only checks that the field is not null or empty, so any non-empty text, such as "0" or
        /// letters, passes. The alert is awaited before returning false.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            if (string.IsNullOrEmpty(ValorTotalResgatarInformado))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "O Valor do resgate é obrigatório.", "OK");
                return false;
            }

            return true;
        }
    }
}
