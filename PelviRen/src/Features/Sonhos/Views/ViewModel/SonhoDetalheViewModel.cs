/*
 * Backs a detail screen for one Sonho received through navigation, exposing it with a flag for
 * whether it has linked titles. Initialize loads the object on first navigation. The edit command
 * passes the same object on to the edit page, and the delete command asks for confirmation,
 * deletes by code, then goes back.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Views.ViewModel
{
    public class SonhoDetalheViewModel : TDBaseViewModel, IInitialize
    {
        Sonho _sonho;

        bool _isSonhoComTitulosVinculados;

        private readonly IExcluirSonhoUseCase _excluirSonhoUseCase;

        public Sonho Sonho
        {
            get { return _sonho; }
            set { SetProperty(ref _sonho, value); }
        }

        public bool IsSonhoComTitulosVinculados
        {
            get { return _isSonhoComTitulosVinculados; }
            set { SetProperty(ref _isSonhoComTitulosVinculados, value); }
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public TDCommand EditarSonhoCommand => new TDCommand(async () => { await ExecuteEditarSonhoAsync(); });

        public TDCommand ExcluirSonhoCommand => new TDCommand(async () => { await ExecuteExcluirSonhoAsync(); });


        public SonhoDetalheViewModel(IExcluirSonhoUseCase excluirSonhoUseCase, INavigationService navigationService, IDadosSettings dadosSettings, IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _excluirSonhoUseCase = excluirSonhoUseCase;
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Only a fresh navigation loads the object, so returning to this page keeps the
            // current Sonho and flag.
            if(parameters.GetNavigationMode() == NavigationMode.New)
            {
                Sonho = (Sonho)parameters["paramSonho"];

                // A null list and an empty list both give false.
                IsSonhoComTitulosVinculados = Sonho.ListaTitulosVinculados != null && Sonho.ListaTitulosVinculados.Count > 0;
            }
        }

        async Task ExecuteEditarSonhoAsync()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("paramSonho", Sonho);
            await _navigationService.NavigateAsync(("SonhoEdicaoPage"), param);
        }

        async Task ExecuteExcluirSonhoAsync()
        {
            string action = await _pageDialogService.DisplayActionSheetAsync("Confirma a exclusão do sonho?", "Não", "Sim");

            // Only the exact "Sim" answer proceeds; any other result does nothing.
            if(action == "Sim")
            {
                await doAsync(async ()=> 
                {
                    await _excluirSonhoUseCase.ExcluirSonho(Sonho.Codigo);
                    // Going back waits for the deletion to finish, inside the same doAsync call.
                    await _navigationService.GoBackAsync();
                });
            }
        }
    }
}
