/*
 * Shows the títulos found by the question step and offers actions on each one. A new navigation
 * takes the response passed under "paramOrientadorResponse" and copies its ListaTitulos into the
 * bound collection; back navigations keep the list as it is. Each item command receives the tapped
 * Titulo. Details open an alert, simulate navigates to SimuladorPasso2PerguntasPage with it,
 * invest navigates with a flag and its name, and share builds a text from every listed name.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Xamarin.Essentials;
using NavigationMode = Prism.Navigation.NavigationMode;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class OrientadorPasso2ResultadoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Kept from OnNavigatedTo; MontaTitulosResultadoOrientador is its only reader.
        /// </summary>
        InvestmentAdvisorResponse response;
        readonly IServicoB3 _servicoB3;

        #region Lista de Títulos
        public ObservableCollection<Titulo> ListaOrientadorTitulos { get; }
        
        #endregion

        #region Commands
        public TDCommand<Titulo> ExibirInfoTituloCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteDetalharTituloAsync(titulo));
        public TDCommand<Titulo> SimularCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteSimularAsync(titulo));
        public TDCommand<Titulo> InvestirCommand => new TDCommand<Titulo>(async (titulo) => await ExecuteInvestirAsync(titulo));
        public TDCommand CompartilharCommand => new TDCommand(async () => await ExecuteCompartilharAsync());
        #endregion

        public OrientadorPasso2ResultadoViewModel(INavigationService navigationService, IServicoB3 servicoB3,
                                                  IDadosSettings dadosSettings, IPageDialogService pageDialogService,
                                                  ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _servicoB3 = servicoB3;
            
            ListaOrientadorTitulos = new ObservableCollection<Titulo>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                response = (InvestmentAdvisorResponse)parameters["paramOrientadorResponse"];
                MontaTitulosResultadoOrientador();
            }
        }

        /// <summary>
        /// Clear runs first, so a null response or null ListaTitulos throws inside the try and
        /// leaves the collection empty, with the error only logged.
        /// </summary>
        private void MontaTitulosResultadoOrientador()
        {
            try
            {
                ListaOrientadorTitulos.Clear();
                foreach (var item in response.ListaTitulos)
                {
                    ListaOrientadorTitulos.Add(item);
                }
            }
            catch (Exception e)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", e);
            }
        }

        async Task ExecuteDetalharTituloAsync(Titulo titulo)
        {
            // titulo.Nome becomes the alert title and DetalhamentoCaracteristica its message.
            await _pageDialogService.DisplayAlertAsync(titulo.Nome, titulo.DetalhamentoCaracteristica, "OK");
        }

        async Task ExecuteSimularAsync(Titulo titulo)
        {
            var navParameters = new NavigationParameters();
            navParameters.Add("paramSimuladorTitulo", titulo);
            await _navigationService.NavigateAsync(nameof(SimuladorPasso2PerguntasPage), navParameters);
        }

        async Task ExecuteInvestirAsync(Titulo titulo)
        {
            var navParameters = new NavigationParameters();
            // Sends a true flag and titulo.Nome; unlike the other navigations, the target page is
            // named by a string literal.
            navParameters.Add("paramInvestirCarrinhoOrigemSimuladorOrientador", true);
            navParameters.Add("paramInvestirCarrinhoOrigemSimOriNomeTitulo", titulo.Nome);
            await _navigationService.NavigateAsync("InvestirCarrinhoPage", navParameters);
        }

        /// <summary>
        /// Does nothing on an empty list. With títulos named A and B, the middle of the text
        /// becomes "os títulos A, B são os mais indicados ", whose trailing space joins the
        /// following "para". With one título it reads "o título A é o mais indicado ". The shared
        /// Uri is whatever ObtemUrlAppLoja returns.
        /// </summary>
        async Task ExecuteCompartilharAsync()
        {
            if (ListaOrientadorTitulos.Any())
            {
                string compartilharMsg = ListaOrientadorTitulos.Count > 1 ? "os títulos " : "o título ";
                compartilharMsg += string.Join(", ", ListaOrientadorTitulos.Select(titulo => titulo.Nome));

                compartilharMsg += ListaOrientadorTitulos.Count > 1 ? " são os mais indicados " : " é o mais indicado ";

                var appLoja = ObtemUrlAppLoja();
                await Share.RequestAsync(new ShareTextRequest
                {
                    Title = "DrataDex",
                    Subject = "DrataDex",
                    Text = $"Descobri que {compartilharMsg}para o meu objetivo financeiro. Descubra você também em qual título investir. Baixe o aplicativo do DrataDex agora mesmo!",
                    Uri = appLoja
                });
            }
        }
    }
}
