/*
 * Backs the forgot-password screen, where the CPF arrives prefilled from the login page's
 * navigation parameter and the user types a birth date. ExecuteSolicitarSenhaAsync checks that
 * both fields are filled, that the date is in dd/MM/yyyy format and that it falls within range. It
 * passes the CPF through UtilFormatacao and asks the reset use case for a reset link. If the
 * response carries the investor email, it saves the CPF as the last user, which
 * AlteracaoSenhaExpiradaViewModel later reads, shows where the link went and navigates back.
 * Otherwise it only shows an error alert.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Senha.Domain;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Senha.Views.ViewModel
{
    public class EsqueceuSenhaViewModel : TDBaseViewModel, INavigatedAware
    {
        private string _cpf;
        public string Cpf
        {
            get { return _cpf; }
            set { SetProperty(ref _cpf, value); }
        }

        private string _dataNascimento;
        public string DataNascimento
        {
            get { return _dataNascimento; }
            set { SetProperty(ref _dataNascimento, value); }
        }

        /// <summary>
        /// Unlike the expired-password screen, any birth date up to today is allowed; both bounds
        /// are checked after parsing.
        /// </summary>
        public DateTime DataDeNascimentoMaxima => DateTime.Today;
        public DateTime DataDeNascimentoMinima => DateTime.Today.AddYears(-125);

        public TDCommand SolicitarCommand =>
            new TDCommand(async () => await ExecuteSolicitarSenhaAsync());

        private readonly IResetarSenhaUseCase _resetarSenhaUseCase;

        public EsqueceuSenhaViewModel(IPageDialogService pageDialogService, IResetarSenhaUseCase resetarSenhaUseCase, INavigationService navigationService, IDadosSettings dadosSettings, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _resetarSenhaUseCase = resetarSenhaUseCase;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Overwrites Cpf on every arrival with the string the previous page passed under
        /// paramCpfLogin.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters) =>
            Cpf = (string)parameters["paramCpfLogin"];

        private async Task ExecuteSolicitarSenhaAsync() =>
            await doAsync(async () =>
            {
                // MinValue is also what a failed parse leaves behind, and the range check below
                // rejects it as well.
                DateTime nascimento = DateTime.MinValue;
                if (string.IsNullOrEmpty(_cpf) || string.IsNullOrEmpty(_dataNascimento))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher os campos CPF e Data de Nascimento.", "OK");
                    return;
                }
                if (!DateTime.TryParseExact(_dataNascimento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out nascimento))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher os campos CPF e Data de Nascimento.", "OK");
                    return;
                }
                // For example, a parsed date one day after today, or more than 125 years back,
                // gets the invalid-date alert and no service call.
                if (nascimento == DateTime.MinValue || nascimento < DataDeNascimentoMinima || nascimento > DataDeNascimentoMaxima)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "A data de nascimento informada é inválida.", "OK");
                    return;
                }
                // The backing field is assigned directly, so the changed value raises no
                // property-change notification through SetProperty.
                _cpf = UtilFormatacao.RetirarCaracteresNaoNumericos(_cpf);
                var resetPasswordResponse = await _resetarSenhaUseCase.ResetarSenha(_cpf, nascimento);
                // A response without Email or without EmailInvestidor is reported as an error, the
                // CPF is not saved and the page stays open.
                if (resetPasswordResponse.Email == null || resetPasswordResponse.Email.EmailInvestidor == null)
                {
                    // The alert is posted to the main thread and not awaited, so doAsync finishes
                    // before the alert shows.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await _pageDialogService.DisplayAlertAsync("DrataDex", "Erro no processamento. Servico retornou sucesso porem nao retornou o email. (resetPasswordResponse.Email.EmailInvestidor = null).", "OK");
                    });
                }
                else
                {
                    // Saved before navigating back, so a later expired-password change sends this
                    // CPF.
                    DadosSettings.SalvarCpfUltimoUsuario(_cpf);
                    await _pageDialogService.DisplayAlertAsync("DrataDex", $"Enviamos um link para o seu email: {resetPasswordResponse.Email.EmailInvestidor} \n\n\n É só clicar no link e alterar sua senha. (não se esqueça de olhar a caixa de spam!)\r\n\r\nAlterou seu e-mail? Fale direto com sua corretora.\r\n", "OK");
                    await _navigationService.GoBackAsync();
                }
            });
    }
}
