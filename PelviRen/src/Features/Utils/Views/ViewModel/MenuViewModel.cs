/*
 * Builds the side menu's view model: a greeting, a fixed list of ten menu entries whose routes
 * depend on whether a user is logged in, and commands for item selection, login/logout, personal
 * data and closing the menu. The session object is the shared state: it answers the login check,
 * supplies the user's first name and stores the last selected menu entry. The constructor fills
 * the list and then restores the saved selection. A NotificaMenuEvent publication rebuilds the
 * greeting and the list so that routes match the new login state.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Eventos;
using PelviRen.Models;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Features.Utils.Views.ViewModel
{
    public class MenuViewModel : TDBaseViewModel
    {
        /// <summary>
        /// Backing field for SetProperty only; the TextoBemVindo getter never reads it.
        /// </summary>
        private string _textoBemVindo;

        private ItemMenu _selectedItemMenu;

        private readonly IDadosSessao _dadosSessao;

        private readonly IServicoAutenticacao _servicoAutenticacao;
               

        /// <summary>
        /// The getter recomputes the greeting from the session on every read. Assigning a value
        /// only raises a change notification, which makes bindings read the getter again.
        /// </summary>
        public string TextoBemVindo
        {
            get
            {
                string textoBemVindo = "";
                if(_dadosSessao.IsLogado())
                {
                    textoBemVindo = string.Format("Olá, {0}!", _dadosSessao.ObterUsuarioLogado().PrimeiroNome);
                } else
                {
                    textoBemVindo = "Olá, seja bem-vindo(a)!";
                }
                return textoBemVindo;
            }
            set => SetProperty(ref _textoBemVindo, value);
        }

        /// <summary>
        /// Setting a non-null item also persists it in the session, so the highlight can be
        /// restored later. Null is never persisted here; callers that want to clear it call
        /// SalvarUltimaOpcaoSelecionadaMenu(null) themselves.
        /// </summary>
        public ItemMenu SelectedItemMenu
        {
            get => _selectedItemMenu;

            set
            {
                SetProperty(ref _selectedItemMenu, value);
                if(_selectedItemMenu != null)
                {
                    _dadosSessao.SalvarUltimaOpcaoSelecionadaMenu(_selectedItemMenu);
                }                
            }
        }

        public ObservableCollection<ItemMenu> ListaMenuItem { get; }

        /// <summary>
        /// Each read of a command property returns a new command instance that wraps the matching
        /// Execute method.
        /// </summary>
        public TDCommand<object> SelecionarItemMenuCommand
        {
            get
            {
                return new TDCommand<object>(async (obj) => await ExecuteSelecaoItemMenuAsync(obj));
            }
        }

        public TDCommand EntrarSairCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteEntrarSairAsync());
            }
        }

        public TDCommand MeusDadosCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteMeusDadosAsync());
            }
        }
        public TDCommand FecharMenuCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteFecharMenuAsync());
            }
        }

        public MenuViewModel(INavigationService navigationService,
                            IDadosSettings dadosSettings,
                            IDadosSessao dadosSessao,
                            IPageDialogService pageDialogService,
                            IServicoAutenticacao servicoAutenticacao,
                            IEventAggregator eventAggregator,
                            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            _servicoAutenticacao = servicoAutenticacao;
            // The event is handled on the UI thread, so this handler updates the greeting
            // and the bound list on the UI thread.
            eventAggregator.GetEvent<NotificaMenuEvent>().Subscribe(AtualizaInformacoesAposLoginModal, ThreadOption.UIThread);
            // The list must exist before InicializaItensMenu fills it, and
            // SetaUltimaOpcaoSelecionadaMenu runs last because it searches the filled list.
            ListaMenuItem = new ObservableCollection<ItemMenu>();
            InicializaItensMenu();
            SetaUltimaOpcaoSelecionadaMenu();
        }
       
        /// <summary>
        /// Assigning TextoBemVindo refreshes the bound greeting. Rebuilding the list swaps every
        /// route that depends on login, for example Consultas switching between ConsultaPage and
        /// the login page.
        /// </summary>
        public void AtualizaInformacoesAposLoginModal()
        {
            if (_dadosSessao.IsLogado())
            {
                TextoBemVindo = string.Format("Olá, {0}!", _dadosSessao.ObterUsuarioLogado().PrimeiroNome);
            }
            else
            {
                TextoBemVindo = "Olá, seja bem-vindo(a)!";
            }
            InicializaItensMenu();
        }

        /// <summary>
        /// Clears the list first, so repeated calls replace the entries rather than adding to them.
        /// The Meus Sonhos, Taxas Semestrais and Consultas entries send a logged-out user to the
        /// login page, with paramTelaDestinoAposLogin naming the page to open after login. Meus
        /// Investimentos sends a logged-out user to AppSettings.TelaInicial instead.
        /// </summary>
        private void InicializaItensMenu()
        {
            ListaMenuItem.Clear();
            ListaMenuItem.Add(new ItemMenu
            {
                Title = "Meus Investimentos",
                Icon = "iconMeusInvestimentos.svg",
                NameAccessibility = "Meus Investimentos, Botão",                
                NavigationPage = _dadosSessao.IsLogado() ? "DrataDex:///Menu/TDNavigationPage/InicioLogadoPage" : "DrataDex:///Menu/TDNavigationPage/" + AppSettings.TelaInicial
            }
            );
            ListaMenuItem.Add(new ItemMenu
            {
                Title = "Investir",
                Icon = "iconInvestir.svg",
                NameAccessibility = "Investir, Botão",                
                NavigationPage = "DrataDex:///Menu/TDNavigationPage/InvestirPage"
            });
            ListaMenuItem.Add(new ItemMenu
            {
                Title = "Resgatar",
                Icon = "iconResgatar.svg",
                NameAccessibility = "Resgatar, Botão",                
                NavigationPage = "DrataDex:///Menu/TDNavigationPage/ResgatarPage"
            });
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Meus Sonhos",
                    Icon = "iconMeusSonhos.svg",
                    NameAccessibility = "Meus Sonhos, Botão",                    
                    NavigationPage = _dadosSessao.IsLogado() 
                                        ? "DrataDex:///Menu/TDNavigationPage/SonhoListaPage" 
                                        : "DrataDex:///Menu/TDNavigationPage/" + ObtemTelaLogin() + "?paramTelaDestinoAposLogin=SonhoListaPage"
                });
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Minha Aposentadoria",
                    Icon = "iconRendaMais.svg",
                    NameAccessibility = "Minha Aposentadoria, Botão",                    
                    NavigationPage = "DrataDex:///Menu/TDNavigationPage/RendaMaisPage"
                }
                );

            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Taxas Semestrais",
                    Icon = "iconTaxasSemestrais.svg",
                    NameAccessibility = "Taxas Semestrais, Botão",                    
                    NavigationPage = _dadosSessao.IsLogado() 
                                        ? "DrataDex:///Menu/TDNavigationPage/ConsultaTaxaSemestralPage" 
                                        : "DrataDex:///Menu/TDNavigationPage/" + ObtemTelaLogin() + "?paramTelaDestinoAposLogin=ConsultaTaxaSemestralPage"
                }
                
                );
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Simulador",
                    Icon = "iconSimulador.svg",
                    NameAccessibility = "Simulador, Botão",                    

                    NavigationPage = "DrataDex:///Menu/TDNavigationPage/SimuladorPage"
                });
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Consultas",
                    Icon = "iconConsultas.svg",
                    NameAccessibility = "Consultas, Botão",                    
                    NavigationPage = _dadosSessao.IsLogado() 
                                        ? "DrataDex:///Menu/TDNavigationPage/ConsultaPage" 
                                        : "DrataDex:///Menu/TDNavigationPage/" + ObtemTelaLogin() + "?paramTelaDestinoAposLogin=ConsultaPage"
                }                
                );
            // This NavigationPage value is not a route. ExecuteSelecaoItemMenuAsync matches this
            // entry by its Title and opens a browser instead of navigating.
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Fale Conosco",
                    Icon = "iconFaleConosco.svg",
                    NameAccessibility = "Fale Conosco, Botão",                    
                    NavigationPage = "Fale Conosco"
                }
               );
            ListaMenuItem.Add(
                new ItemMenu
                {
                    Title = "Sobre",
                    Icon = "iconSobre.svg",
                    NameAccessibility = "Sobre, Botão",                    
                    NavigationPage = "DrataDex:///Menu/TDNavigationPage/SobrePage"
                });
        }
        
        /// <summary>
        /// Matches by Title rather than by reference, because the stored item may be an instance
        /// from an earlier list that InicializaItensMenu has since replaced. If no title matches,
        /// FirstOrDefault yields null and nothing is highlighted.
        /// </summary>
        private void SetaUltimaOpcaoSelecionadaMenu()
        {

            if (_dadosSessao.ObterUltimaOpcaoSelecionadaMenu() != null)
            {
                SelectedItemMenu = ListaMenuItem.FirstOrDefault(i => i.Title.Equals(_dadosSessao.ObterUltimaOpcaoSelecionadaMenu().Title));
            }
            else
            {
                SelectedItemMenu = null;
            }
        }

        private async Task ExecuteEntrarSairAsync()
        {

            // Clears the saved selection and then syncs SelectedItemMenu, so no menu entry stays
            // highlighted after the user leaves through this button.
            _dadosSessao.SalvarUltimaOpcaoSelecionadaMenu(null);
            SetaUltimaOpcaoSelecionadaMenu();
            
            try
            {
                if (_dadosSessao.IsLogado())
                {
                    // Logout happens only when the user confirms with "Sim". Answering "Não"
                    // leaves the session and the current page untouched.
                    var answer = await _pageDialogService.DisplayAlertAsync("DrataDex", "Deseja sair do seu usuário?", "Sim", "Não");
                    if(answer)
                    {
                        await _servicoAutenticacao.LogoutAsync();
                        // After logout, navigation goes back to the configured initial screen.
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/" + AppSettings.TelaInicial);
                    }                    
                }
                else
                {
                    // A logged-out user is sent to the login page with no follow-up destination.
                    await _navigationService.NavigateAsync("TDNavigationPage/" + ObtemTelaLogin());
                }
            }
            catch (Exception ex)
            {
                // A failure in the dialog, the logout or the navigation is logged under the class
                // name in brackets, for example "[MenuViewModel]", and is not rethrown.
                _telemetria.LogarErro(string.Concat("[", GetType().Name, "]"), ex);
            }
        }        

        private async Task ExecuteFecharMenuAsync()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Clears the highlighted entry just as ExecuteEntrarSairAsync does. It opens MeusDadosPage
        /// directly when logged in, otherwise it opens the login page with MeusDadosPage as the
        /// destination after login. Unlike ExecuteEntrarSairAsync, it has no try/catch.
        /// </summary>
        private async Task ExecuteMeusDadosAsync()
        {
            _dadosSessao.SalvarUltimaOpcaoSelecionadaMenu(null);
            SetaUltimaOpcaoSelecionadaMenu();
            var nav = _dadosSessao.IsLogado() ? "TDNavigationPage/MeusDadosPage" : "TDNavigationPage/" + ObtemTelaLogin() + "?paramTelaDestinoAposLogin=MeusDadosPage";
            await _navigationService.NavigateAsync(nav);
        }
        /// <summary>
        /// The command parameter is expected to be the tapped ItemMenu. The entry's own
        /// NavigationPage string is used as the route, except for Fale Conosco, which opens an
        /// external page in the browser.
        /// </summary>
        private async Task ExecuteSelecaoItemMenuAsync(object menuItemSelecionado)
        {
            var obj = (menuItemSelecionado as ItemMenu);

            if (obj.Title.Equals("Fale Conosco"))
            {
                await Browser.OpenAsync("https://www.atendimento-investidor.example/central-de-atendimento/");                
            }
            else
            {
                await _navigationService.NavigateAsync(obj.NavigationPage);
            }
        }
    }
}
