using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// Sign-in with gov.br, once the consent term is accepted. An account below the silver level
    /// is asked to raise it; otherwise the user, already known to the partner brokers, goes on to
    /// the login with the CPF gov.br gave.
    /// </summary>
    public class GovBrViewModel : TDBaseViewModel
    {
        private readonly IGovBrServices _govBrServices;

        /// <summary>
        /// The parameter is the consent CheckBox (chkLiAcordo); nothing happens while it is unchecked.
        /// </summary>
        public TDCommand<object> CadastroComGovBrCommand => new TDCommand<object>(async (chkLiAcordo) => await ExecuteCadastroComGovBrAsync(chkLiAcordo as CheckBox));

        public TDCommand LiConcordoTermoCommand => new TDCommand(async () => await _navigationService.NavigateAsync("LiConcordoTermoPage"));

        public TDCommand HelpCommand => new TDCommand(async () => await _navigationService.NavigateAsync("HelpGovBrPage"));

        public GovBrViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings, IGovBrServices govBrServices)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _govBrServices = govBrServices;
        }

        private async Task ExecuteCadastroComGovBrAsync(CheckBox chkLiAcordo)
        {
            if (chkLiAcordo == null || !chkLiAcordo.IsChecked) { return; }

            await doAsync(async () =>
            {
                GovBrOAuthToken token;
                try
                {
                    token = await _govBrServices.AutenticarAsync();
                }
                catch (TaskCanceledException)
                {
                    // The user left the gov.br sign-in.
                    return;
                }

                if (token == null) { throw new HttpNaoTratadoException("gov.br: tokens não obtidos"); }
                var cpf = await _govBrServices.ObterCpfAsync(token) ?? throw new HttpNaoTratadoException("gov.br: chaves não obtidas");

                var niveis = await _govBrServices.ObterNiveisContaAsync(token.AccessToken, cpf);
                if (niveis.ProcessingStatus != null && !niveis.Success) { throw new HttpNaoTratadoException("gov.br: níveis da conta não obtidos"); }

                if (!niveis.PossuiNivelMinimo())
                {
                    await _navigationService.NavigateAsync("AumentoNivelSegurancaPage");
                    return;
                }

                // The login page offers this CPF.
                _dadosSettings.SalvarCpfUltimoUsuario(cpf);
                await _navigationService.NavigateAsync("OtimaNoticiaPage");
            });
        }
    }
}
