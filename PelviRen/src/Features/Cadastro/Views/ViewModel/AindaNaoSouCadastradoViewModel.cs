/*
 * A view model with one command that opens a fixed web page in the device browser; its constructor
 * only passes its injected services to the base view model.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Features.Cadastro.Views.ViewModel
{
    public class AindaNaoSouCadastradoViewModel : TDBaseViewModel
    {
        public AindaNaoSouCadastradoViewModel(INavigationService navigationService,
            IDadosSettings dadosSettings,
            IPageDialogService pageDialogService,
            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public TDCommand EscolhaAquiCommand => new TDCommand(async () => await ExecuteEscolhaAquiAsync());

        private async Task ExecuteEscolhaAquiAsync()
        {
            // Uses the Xamarin.Essentials browser API with its default launch mode.
            await Browser.OpenAsync("https://www.dratadex.com.br/conheca/bancos-e-corretoras.htm");
        }
    }
}
