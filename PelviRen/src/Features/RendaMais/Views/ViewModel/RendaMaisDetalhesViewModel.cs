/*
 * Shows one Renda+ bond's details. On a fresh navigation it reads the integer bond code from the
 * parameters, asks IGetDetalhesUseCase for that bond inside the base doAsync wrapper, and
 * publishes the returned Titulo for binding.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// Details of one Renda+ bond, read from the server by the code the caller sends.
    /// </summary>
    public class RendaMaisDetalhesViewModel : TDBaseViewModel, INavigatedAware
    {
        private Titulo _titulo;
        public Titulo Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }

        private readonly IGetDetalhesUseCase _getDetalhesUseCase;

        public RendaMaisDetalhesViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            IGetDetalhesUseCase getDetalhesUseCase,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDetalhesUseCase = getDetalhesUseCase;
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Returning to this page by going back skips the load, so the Titulo already shown
            // stays.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The parameter must unbox as int; RendaMaisViewModel.ExecuteDetalhesAsync
                // supplies it from TreasuryBondCode under this same key.
                await CarregarDetalhesAsync((int)parameters["paramCodTituloRendaMaisInicial"]);
            }
        }

        private async Task CarregarDetalhesAsync(int codigoTitulo)
        {
            await doAsync(async () =>
            {
                TituloDetalhesResponse response = await _getDetalhesUseCase.GetDetalhes(codigoTitulo);
                // Titulo is replaced only after the call returns, and SetProperty then notifies
                // the bindings.
                Titulo = response.Titulo;
            });
        }
    }
}
