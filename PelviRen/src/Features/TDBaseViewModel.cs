/*
 * Base view model that runs page actions behind a busy flag and a connectivity check, and turns
 * their failures into dialogs, telemetry and navigation. doAsync is the entry point: it catches
 * each typed exception, reports it to crash tracking and telemetry, and then shows a message or
 * returns the user to login. ProcessarResposta is the non-throwing counterpart of the use-case
 * check: it shows the dialog itself and returns false. Other helpers handle session expiry, app
 * updates, instability notices, dropped connections during investment flows and a one-time storage
 * permission request.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelviRen.Features
{
    public class TDBaseViewModel : BindableBase
    {
        /// <summary>
        /// Backing field for IsBusy; doAsync uses it as a re-entry guard.
        /// </summary>
        private bool _isBusy;
        private readonly CultureInfo _cultureInfo;

        protected readonly INavigationService _navigationService;
        protected readonly IPageDialogService _pageDialogService;
        protected readonly ITelemetria _telemetria;
        protected readonly IDadosSettings _dadosSettings;

        public bool IsBusy
        {
            get => _isBusy;
            // SetProperty raises change notification only when the value actually changes.
            set => SetProperty(ref _isBusy, value);
        }

        protected CultureInfo Culture => _cultureInfo;
        protected IDadosSettings DadosSettings => _dadosSettings;

        public TDBaseViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _telemetria = telemetria;
            _dadosSettings = dadosSettings;

            // Fixed to Brazilian Portuguese whatever the device locale is, and exposed through
            // Culture.
            _cultureInfo = new CultureInfo("pt-BR");
        }

        /// <summary>
        /// Single place that names the login page; session-expiry navigation builds both its
        /// relative and absolute routes from it.
        /// </summary>
        protected string ObtemTelaLogin()
        {
            return "InicioNaoLogadoComTransicaoPage";
        }

        /// <summary>
        /// Uses the same checks and order as the use-case version, but each failure is shown here
        /// and reported as false, so the caller must stop on false instead of catching. Example: a
        /// failed call with the 403 marker navigates to login and returns false; BizSts code "2"
        /// shows DescricaoErro and returns false; "0" returns true.
        /// </summary>
        protected async Task<bool> ProcessarResposta(BaseB3Response resposta)
        {
            if (resposta == null)
            {
                // The dialog is awaited first, so the log entry is written only after the user
                // dismisses it.
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Sem resposta do servidor.", "OK");
                _telemetria.LogarErro($"[{this.GetType().Name}] Sem resposta do servidor (b3Response == null)");

                return false;
            }

            if (!resposta.SucessoChamadaHTTP)
            {
                await TrataSituacoesSemSucessoChamadaHTTPAsync(resposta);
                return false;
            }


            if (int.Parse(resposta.BizSts.CodigoRetorno) < 0)
            {
                await TrataErroProcessamentoBackendAsync(resposta);
                return false;
            }

            if (int.Parse(resposta.BizSts.CodigoRetorno) > 0)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", resposta.BizSts.DescricaoErro, "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs an action with busy tracking and central error handling. A call made while another
        /// is running is dropped, not queued. With no connection the action never runs and IsBusy
        /// is never set. Each handled exception is reported to crash tracking and telemetry before
        /// the user is told, and any exception not listed falls through to the generic message at
        /// the end.
        /// </summary>
        protected async Task doAsync(Func<Task> theBusyAction)
        {
            if (IsBusy) return;

            try
            {
                if (!UtilConexao.ConexaoInternetAtiva(_dadosSettings))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Sem conexão de dados ativa.", "OK");
                    return;
                }

                // Set only after the connectivity check passes, and inside try so the finally
                // below clears it.
                IsBusy = true;

                await theBusyAction.Invoke();
            }
            catch (UnauthorizedException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                // A 401 keeps the current navigation stack; a 403 in the next catch rebuilds it.
                await NavegarParaTelaLoginAposSessaoExpiradaAsync(false);
            }
            catch (ForbiddenException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await NavegarParaTelaLoginAposSessaoExpiradaAsync(true);
            }
            catch (ClientIdException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                // Shows the instability notice and then goes back one page.
                await InformarInstabilidadeAsync();
            }
            catch (TokenApiException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
            }
            catch (SemConexaoException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "Sem conexão de dados ativa.", "OK");
            }
            catch (HttpNaoTratadoException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("Ops, tivemos um problema", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
            }
            catch (AlertaDialogException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                // For exceptions from the use-case checks, this text is either the generic
                // no-response message or the server's DescricaoErro.
                await _pageDialogService.DisplayAlertAsync("DrataDex", excptn != null ? excptn.Message : "Sem resposta do servidor.", "OK");
            }
            catch (SenhaErradaException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "Usuário e/ou senha inválidos. Atenção: após cinco tentativas incorretas, a senha será bloqueada.", "OK");
            }
            catch (ErroPagTesouroException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("Ops, tivemos um problema", "Ocorreu um erro ao iniciar seu pagamento, tente novamente.", "OK");
            }
            catch (SistemaEmManutencaoException excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "O sistema do DrataDex encontra-se em manutenção. Tente novamente mais tarde.", "OK");
            }
            catch (Exception excptn)
            {
                Crashes.TrackError(excptn);
                _telemetria.LogarErro($"[{this.GetType().Name}]", excptn);

                await _pageDialogService.DisplayAlertAsync("Ops, tivemos um problema", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
            }
            finally
            {
                // Runs on every exit, including the no-connection return where the flag was never
                // set.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Mirrors the use-case mapping but acts directly instead of throwing. Matching is exact,
        /// and only the unmatched description is logged, after its dialog closes.
        /// </summary>
        private async Task TrataSituacoesSemSucessoChamadaHTTPAsync(BaseB3Response b3Response)
        {
            if (b3Response.DescricaoErroChamadaHTTP.Equals("IndicadorSessaoExpirada401"))
            {
                await NavegarParaTelaLoginAposSessaoExpiradaAsync(false);
            }
            else if (b3Response.DescricaoErroChamadaHTTP.Equals("IndicadorSessaoExpirada403"))
            {
                await NavegarParaTelaLoginAposSessaoExpiradaAsync(true);
            }
            else if (b3Response.DescricaoErroChamadaHTTP.Equals("CLIENT ID INVALIDO"))
            {
                await InformarInstabilidadeAsync();
            }
            else if (b3Response.DescricaoErroChamadaHTTP.Equals("IndicadorTokenApiPublicaExpirado"))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
            }
            else if (b3Response.DescricaoErroChamadaHTTP.Equals("Sem conexão de dados ativa."))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Sem conexão de dados ativa.", "OK");
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("Ops, tivemos um problema", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");

                string mensagem = $"Erro ao comunicar com o servidor : {b3Response.DescricaoErroChamadaHTTP}";
                _telemetria.LogarErro($"[{this.GetType().Name}] {mensagem}");
            }
        }

        /// <summary>
        /// Shows a generic dialog and logs the server's description, so the user never sees
        /// DescricaoErro for negative codes.
        /// </summary>
        private async Task TrataErroProcessamentoBackendAsync(BaseB3Response b3Response)
        {
            await _pageDialogService.DisplayAlertAsync("Ops, tivemos um problema", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");

            string descricaoErro = b3Response.BizSts.DescricaoErro ?? string.Empty;

            string mensagem = $"Erro ao realizar processamento no servidor. (BizSts.cd -1) (BizSts.cmpvDesc = {descricaoErro})";
            _telemetria.LogarErro($"[{this.GetType().Name}] {mensagem}");
        }

        /// <summary>
        /// Tells the user the session expired, then routes to login with flags for the expired
        /// session and a return to the previous screen. The absolute route replaces the stack with
        /// menu, navigation page and login. It is used when remontarStackNavegacao is true or when
        /// the current type name is one of the three listed strings.
        /// </summary>
        private async Task NavegarParaTelaLoginAposSessaoExpiradaAsync(bool remontarStackNavegacao)
        {
            try
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Sua sessão expirou. Realize o login novamente.", "OK");

                INavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("paramSessaoExpirada", true);

                navigationParameters.Add("paramTelaDestinoAposLogin", "tela_anterior");

                if (this.GetType().Name == "MenuViewModel" || this.GetType().Name == "LoginComBiometriaViewModel" || this.GetType().Name == "LoginViewModel" || remontarStackNavegacao)
                {
                    await _navigationService.NavigateAsync($"DrataDex:///Menu/TDNavigationPage/{ObtemTelaLogin()}", navigationParameters);
                }
                else
                {
                    await _navigationService.NavigateAsync(ObtemTelaLogin(), navigationParameters);
                }
            }
            catch (Exception excptn)
            {
                // If the dialog or navigation fails, the failure is logged and a plain relative
                // navigation to login is tried; an exception from that call propagates to the
                // caller.
                _telemetria.LogarErro(excptn.Message);

                INavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("paramSessaoExpirada", true);

                await _navigationService.NavigateAsync(ObtemTelaLogin());
            }
        }

        /// <summary>
        /// The store link is chosen by platform string: iOS gets one link and any other platform
        /// gets the other.
        /// </summary>
        protected string ObtemUrlAppLoja()
        {
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                return "https://itunes.apple.com/us/app/dratadex-oficial/id1331929575?l=pt&ls=1&mt=8";
            }

            return "https://play.google.com/store/apps/details?id=br.gov.fazenda.tesouro.td";
        }

        /// <summary>
        /// Unlike ObtemUrlAppLoja, opens a link only on iOS and Android; other platforms see only
        /// the dialog.
        /// </summary>
        protected async Task SolicitarAtualizacaoAppAsync()
        {
            await _pageDialogService.DisplayAlertAsync("DrataDex", "Sua versão do aplicativo não é mais suportada. Será necessário atualizar o aplicativo para a versão mais recente.", "OK");

            if (Device.RuntimePlatform.Equals("iOS"))
            {
                await Browser.OpenAsync("https://itunes.apple.com/us/app/dratadex-oficial/id1331929575?l=pt&ls=1&mt=8");
            }
            else if (Device.RuntimePlatform.Equals("Android"))
            {
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=br.gov.fazenda.tesouro.td");
            }
        }

        protected async Task InformarInstabilidadeAsync()
        {
            await _pageDialogService.DisplayAlertAsync("DrataDex", "\r\nNo momento o sistema está passando por instabilidade. Tente novamente em alguns minutos.\r\n\r\nCaso o problema persista, verifique se há atualizações em sua loja de aplicativos.", "OK");
            // Runs after the dialog is dismissed, leaving the page where the failure happened.
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Returns true when it handled a dropped connection, meaning a failed HTTP call whose
        /// description is exactly the no-connection text or contains "StatusCode = 500". In that
        /// case it resets navigation to the simulator page. Null or successful responses and other
        /// errors return false, leaving them to the caller.
        /// </summary>
        protected async Task<bool> Orientador_ConexaoCaiuAsync(BaseB3Response response)
        {
            if (response != null)
            {
                if (!response.SucessoChamadaHTTP)
                {
                    if (response.DescricaoErroChamadaHTTP.Equals("Sem conexão de dados ativa.") || response.DescricaoErroChamadaHTTP.Contains("StatusCode = 500"))
                    {
                        await _pageDialogService.DisplayAlertAsync("DrataDex", "Sem conexão de dados ativa.", "OK");
                        await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SimuladorPage");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the same test for investment and redemption flows, and also treats the
        /// client-timeout description as a lost connection. On a match the user is told to check
        /// Consultas and sent there, since the message asks them to verify whether the operation
        /// was processed.
        /// </summary>
        protected async Task<bool> InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(BaseB3Response response, Enums.EnumFluxoConfirmacao investimentoResgate)
        {
            if (response != null)
            {
                if (!response.SucessoChamadaHTTP)
                {
                    if (response.DescricaoErroChamadaHTTP.Equals("Sem conexão de dados ativa.") || response.DescricaoErroChamadaHTTP.Equals("Timeout client expirou") || response.DescricaoErroChamadaHTTP.Contains("StatusCode = 500"))
                    {
                        await ExecutaTratamentoCrashInvestirResgatarAsync(investimentoResgate);
                        return true;
                    }
                }
            }
            return false;
        }

        protected async Task ExecutaTratamentoCrashInvestirResgatarAsync(Enums.EnumFluxoConfirmacao investimentoResgate)
        {
            // Any value other than Investimento gets the redemption message.
            string mensagem = investimentoResgate.Equals(Enums.EnumFluxoConfirmacao.Investimento) ? "O aplicativo se comportou de forma inesperada. Verifique se seu investimento foi processado no menu Consultas." : "O aplicativo se comportou de forma inesperada. Verifique se seu resgate foi processado no menu Consultas.";
            await _pageDialogService.DisplayAlertAsync("DrataDex", mensagem, "OK");
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/ConsultaPage");
        }

        /// <summary>
        /// Asks for storage permission at most once per settings store, because the flag is saved
        /// before the result is known and a denied request is not repeated. If either read or write
        /// is already granted, nothing is requested. Otherwise only write is requested, and its
        /// result is not checked.
        /// </summary>
        protected async Task ChecarEPedirPermissoes()
        {
            if (DadosSettings.JaPediuPermissoes()) return;

            PermissionStatus gravacao = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            PermissionStatus leitura = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            DadosSettings.SetarPedidoDePermissoesFeito();

            if (gravacao == PermissionStatus.Granted || leitura == PermissionStatus.Granted) return;

            await Permissions.RequestAsync<Permissions.StorageWrite>();

            return;
        }
    }
}
