using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Views.ViewModel
{
    /// <summary>
    /// Creates a goal: the edit view model with a new, empty goal (so the bonds load, the
    /// allocation is kept within the target, checked and filled in alike), plus the default names
    /// and hints; saving includes the goal and opens the list.
    /// </summary>
    public class SonhoInclusaoViewModel : SonhoEdicaoViewModel
    {
        private readonly IIncluirSonhoUseCase _incluirSonhoUseCase;

        public IList<string> ListaNomeSonhoPadrao { get; } = new List<string>
        {
            Sonho.NOME_SONHO_PADRAO_Aposentadoria,
            Sonho.NOME_SONHO_PADRAO_Casa,
            Sonho.NOME_SONHO_PADRAO_Estudos,
            Sonho.NOME_SONHO_PADRAO_Automovel,
            Sonho.NOME_SONHO_PADRAO_Reserva_de_emergencia,
            Sonho.NOME_SONHO_PADRAO_Ferias,
            Sonho.NOME_SONHO_PADRAO_Outro
        };

        private string _nomeSonhoPadraoSelectedItem;
        public string NomeSonhoPadraoSelectedItem
        {
            get => _nomeSonhoPadraoSelectedItem;
            set => SetProperty(ref _nomeSonhoPadraoSelectedItem, value);
        }

        public TDCommand SelectedIndexChangedNomeSonhoCommand => new TDCommand(() => ExecuteSelecionarNomeSonhoPadrao());

        public TDCommand ExibirInformacoesCadastroSonhoCommand => new TDCommand(async () =>
            await _pageDialogService.DisplayAlertAsync("Cadastrar Sonho",
                "Escolha ou digite o nome do sonho, informe a meta em reais e selecione os títulos que vão ajudar a realizá-lo, definindo a porcentagem de cada título.",
                "OK"));

        public TDCommand VerificaMetaVaziaCommand => new TDCommand(async () => await ExecuteVerificaMetaVaziaAsync());

        public SonhoInclusaoViewModel(IIncluirSonhoUseCase incluirSonhoUseCase, IEditarSonhoUseCase editarSonhoUseCase, IGetSonhosUseCase getSonhosUseCase, IGetTitulosPorSonhoUseCase getTitulosPorSonhoUseCase,
            INavigationService navigationService, IDadosSettings dadosSettings, IPageDialogService pageDialogService, ITelemetria telemetria)
            : base(editarSonhoUseCase, getSonhosUseCase, getTitulosPorSonhoUseCase, navigationService, dadosSettings, pageDialogService, telemetria)
        {
            _incluirSonhoUseCase = incluirSonhoUseCase;
            SonhoAlteracao = new Sonho { ListaTitulosVinculados = new List<TituloParaSonho>() };
        }

        private void ExecuteSelecionarNomeSonhoPadrao()
        {
            // "Outro" leaves the name to be typed; any other default name is the goal's name.
            if (string.IsNullOrEmpty(NomeSonhoPadraoSelectedItem))
                return;

            NomeSonho = NomeSonhoPadraoSelectedItem == Sonho.NOME_SONHO_PADRAO_Outro ? string.Empty : NomeSonhoPadraoSelectedItem;
        }

        private async Task ExecuteVerificaMetaVaziaAsync()
        {
            if (IsMetaVazia())
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Informe a meta do sonho antes de alocar os títulos.", "OK");
        }

        protected override async Task GravarSonhoAsync()
        {
            await _incluirSonhoUseCase.IncluirSonho(SonhoAlteracao);

            // The list is rebuilt under the menu, so going back from it does not return here.
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SonhoListaPage");
        }
    }
}
