using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.Constantes;
using PelviRen.DadosLocais;
using PelviRen.Features.Login.Domain;
using PelviRen.Features.Login.Views.ViewModel;
using PelviRen.Models.Servicos;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Cadastro.GovBr.Views.ViewModel
{
    /// <summary>
    /// Sign-in with gov.br, once the consent term is accepted. An account below the silver level
    /// is asked to raise it; otherwise the investor signs in with the gov.br token (calls then carry
    /// the header Id: GOV), and one the server does not know yet goes on to the login with the CPF
    /// gov.br gave.
    /// </summary>
    public class GovBrViewModel : LoginBaseViewModel
    {
        private readonly IGovBrServices _govBrServices;

        /// <summary>
        /// The parameter is the consent CheckBox (chkLiAcordo); nothing happens while it is unchecked.
        /// </summary>
        public TDCommand<object> CadastroComGovBrCommand => new TDCommand<object>(async (chkLiAcordo) => await ExecuteCadastroComGovBrAsync(chkLiAcordo as CheckBox));

        public TDCommand LiConcordoTermoCommand => new TDCommand(async () => await _navigationService.NavigateAsync("LiConcordoTermoPage"));

        public TDCommand HelpCommand => new TDCommand(async () => await _navigationService.NavigateAsync("HelpGovBrPage"));

        public GovBrViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings, IGovBrServices govBrServices,
                              IDadosSessao dadosSessao, IEventAggregator eventAggregator, IHasRegistroAparelhoUseCase hasRegistroAparelhoUseCase, IDadosSeguranca dadosSeguranca,
                              IServicoAutenticacao servicoAutenticacao, IGetDadosCadastraisUseCase getDadosCadastraisUseCase, IGetInstituicoesFinanceirasUseCase getInstituicoesFinanceirasUseCase)
            : base(pageDialogService, navigationService, dadosSettings, telemetria, dadosSessao, eventAggregator, hasRegistroAparelhoUseCase, dadosSeguranca, servicoAutenticacao, getDadosCadastraisUseCase, getInstituicoesFinanceirasUseCase)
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

                _dadosSessao.SalvarUltimaFormaDeLogin(Headers.GovBrHeaderValue);
                var tokenResponse = await _servicoAutenticacao.LoginAsync(cpf, token.AccessToken);
                if (tokenResponse.StatusLogin.Equals(OauthTokenResponse.STATUS_LOGIN_SUCESSO))
                {
                    await ProcessarLoginAsync(tokenResponse, cpf, null);
                    return;
                }
                _dadosSessao.LimparUltimaFormaDeLogin();
                // The login page offers this CPF.
                _dadosSettings.SalvarCpfUltimoUsuario(cpf);
                await _navigationService.NavigateAsync("OtimaNoticiaPage");
            });
        }
    }
}
