/*
 * Backs the page shown when no goal exists. It offers fixed values for binding and one command
 * that opens SonhoInclusaoPage.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Views.ViewModel
{
    /// <summary>
    /// Shown when the investor has no goal yet; its only action creates one.
    /// </summary>
    public class SonhoListaVaziaViewModel : TDBaseViewModel
    {
        /// <summary>
        /// Always false. SonhoListaViewModel exposes the same name and sets it from whether any
        /// goal was loaded.
        /// </summary>
        public bool IsUsuarioComSonho => false;

        public string LegendaListVazia => "Toque em + para cadastrar seu primeiro sonho e acompanhar quanto falta para realizá-lo.";

        /// <summary>
        /// A new command is built on each read of this property.
        /// </summary>
        public TDCommand CadastrarSonhoCommand => new TDCommand(async () => await _navigationService.NavigateAsync("SonhoInclusaoPage"));

        public SonhoListaVaziaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }
    }
}
