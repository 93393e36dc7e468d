/*
 * Validates the three password fields locally, then asks the use case to change the password for
 * the CPF of the session's logged-in user. Once that call returns, it stores the new password
 * through IDadosSeguranca, confirms and goes back. Both commands run inside doAsync from the base
 * view model. The rules button fetches a static text by its code and shows the first entry.
 */
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.MeusDados.Domain;
using PelviRen.Servicos;

namespace PelviRen.Features.MeusDados.Views.ViewModel
{
    /// <summary>
    /// Password change of the logged-in user: current password, new password and its
    /// confirmation. On success the password kept for biometric login is replaced too.
    /// </summary>
    public class MeusDadosAlterarSenhaViewModel : TDBaseViewModel
    {
        private string _senhaAtual;
        public string SenhaAtual
        {
            get { return _senhaAtual; }
            set { SetProperty(ref _senhaAtual, value); }
        }
        private string _novaSenha;
        public string NovaSenha
        {
            get { return _novaSenha; }
            set { SetProperty(ref _novaSenha, value); }
        }
        private string _confirmacaoNovaSenha;
        public string ConfirmacaoNovaSenha
        {
            get { return _confirmacaoNovaSenha; }
            set { SetProperty(ref _confirmacaoNovaSenha, value); }
        }

        public TDCommand AlterarSenhaCommand => new TDCommand(async () => await ExecuteAlterarSenhaAsync());

        public TDCommand RegrasSenhaCommand => new TDCommand(async () => await ExecuteExibirRegrasSenhaAsync());

        /// <summary>
        /// The two use cases are injected; session data gives the CPF and security data keeps the
        /// stored password.
        /// </summary>
        private readonly IAlterarSenhaUseCase _alterarSenhaUseCase;
        private readonly IGetInformacaoEstaticaUseCase _getInformacaoEstaticaUseCase;
        private readonly IDadosSessao _dadosSessao;
        private readonly IDadosSeguranca _dadosSeguranca;

        public MeusDadosAlterarSenhaViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
                                              IAlterarSenhaUseCase alterarSenhaUseCase, IGetInformacaoEstaticaUseCase getInformacaoEstaticaUseCase, IDadosSessao dadosSessao, IDadosSeguranca dadosSeguranca)
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _alterarSenhaUseCase = alterarSenhaUseCase;
            _getInformacaoEstaticaUseCase = getInformacaoEstaticaUseCase;
            _dadosSessao = dadosSessao;
            _dadosSeguranca = dadosSeguranca;
        }

        private async Task ExecuteAlterarSenhaAsync() =>
            await doAsync(async () =>
            {
                // Empty and null both count as missing; whitespace-only values pass this check.
                if (string.IsNullOrEmpty(SenhaAtual) || string.IsNullOrEmpty(NovaSenha) || string.IsNullOrEmpty(ConfirmacaoNovaSenha))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher os campos Senha Atual, Nova Senha e Confirmar Senha.", "OK");
                    return;
                }
                // Ordinal, case-sensitive comparison: "Abc1" and "abc1" are rejected as different.
                if (!NovaSenha.Equals(ConfirmacaoNovaSenha))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "A Confirmação de Senha está diferente da Nova Senha.", "OK");
                    return;
                }

                var cpf = _dadosSessao.ObterUsuarioLogado().CPF;
                // Awaited before anything is stored, so if it throws, the stored password stays as
                // it was and the page stays open.
                await _alterarSenhaUseCase.AlterarSenhaUsuario(cpf, SenhaAtual, NovaSenha);
                // Keeps the stored copy in line with the server, so a later login that replays it
                // uses the new password.
                await _dadosSeguranca.SalvarSenhaUsuarioAsync(cpf, NovaSenha);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "Senha alterada com sucesso!", "OK");
                // Goes back to the previous page only after the user dismisses the success alert.
                await _navigationService.GoBackAsync();
            });

        private async Task ExecuteExibirRegrasSenhaAsync() =>
            await doAsync(async () =>
            {
                // The code string selects which static text the server returns; here it asks for
                // the password formation rules.
                var regrasSenhaResponse = await _getInformacaoEstaticaUseCase.ObterInformacaoEstatica("APP_PASSWORD_RULE");

                await _pageDialogService.DisplayAlertAsync("Regras de formação da senha", regrasSenhaResponse.ListaInformacaoEstatica[0].Descricao, "OK");
            });
    }
}
