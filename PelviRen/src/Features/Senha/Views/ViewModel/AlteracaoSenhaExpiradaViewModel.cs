/*
 * Backs the screen where a user with an expired password enters a birth date, the current password
 * and the new password twice. ExecuteSalvarAsync checks these bound strings in order: all four
 * filled, the date parsing as dd/MM/yyyy, and the confirmation matching. It then calls the change
 * use case with the CPF of the last stored user. When that returns, it shows a success alert and
 * navigates back, passing the new password. RegrasSenhaCommand fetches the password rules text
 * through the static-information use case and shows it in an alert.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.MeusDados.Domain;
using PelviRen.Features.Senha.Domain;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Xamarin.Forms;

namespace PelviRen.Features.Senha.Views.ViewModel
{
    public class AlteracaoSenhaExpiradaViewModel : TDBaseViewModel
    {
        private string _dataNascimento;
        public string DataNascimento
        {
            get { return _dataNascimento; }
            set { SetProperty(ref _dataNascimento, value); }
        }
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

        /// <summary>
        /// The latest selectable birth date is sixteen years before today and the earliest is 125
        /// years before; both are recomputed on every read.
        /// </summary>
        public DateTime DataDeNascimentoMaxima => DateTime.Today.AddYears(-16);
        public DateTime DataDeNascimentoMinima => DateTime.Today.AddYears(-125);

        /// <summary>
        /// A new TDCommand is built on every read of this property, each one wrapping the save
        /// routine.
        /// </summary>
        public TDCommand SalvarCommand =>
            new TDCommand(async () => await ExecuteSalvarAsync());

        public TDCommand RegrasSenhaCommand =>
            new TDCommand(async () => await ExecuteExibirRegrasSenhaAsync());

        private readonly IGetInformacaoEstaticaUseCase _getInformacaoEstaticaUseCase;
        private readonly IAlterarSenhaExpiradaUseCase _alterarSenhaExpiradaUseCase;

        public AlteracaoSenhaExpiradaViewModel(IPageDialogService pageDialogService, IGetInformacaoEstaticaUseCase getInformacaoEstaticaUseCase, IAlterarSenhaExpiradaUseCase alterarSenhaExpiradaUseCase, INavigationService navigationService, IDadosSettings dadosSettings, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getInformacaoEstaticaUseCase = getInformacaoEstaticaUseCase;
            _alterarSenhaExpiradaUseCase = alterarSenhaExpiradaUseCase;
        }

        private async Task ExecuteSalvarAsync() =>
            await doAsync(async () =>
            {
                // If any of the four fields is null or empty, this stops with one alert that names
                // all of them.
                if (string.IsNullOrEmpty(DataNascimento) || string.IsNullOrEmpty(SenhaAtual) || string.IsNullOrEmpty(NovaSenha) || string.IsNullOrEmpty(ConfirmacaoNovaSenha))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher os campos Data de Nascimento, Senha Atual, Nova Senha e Confirmar Senha.", "OK");
                    return;
                }
                DateTime dataNascimento;
                // Exact pt-BR parse: 05/03/1990 gives 5 March 1990, while 1990-03-05 fails and
                // shows the same fill-in-the-fields alert.
                if (!DateTime.TryParseExact(DataNascimento, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out dataNascimento))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Favor preencher os campos Data de Nascimento, Senha Atual, Nova Senha e Confirmar Senha.", "OK");
                    return;
                }
                // Ordinal, case-sensitive comparison of the backing fields; both are non-empty by
                // this point, so Equals is never called on null.
                if (!_novaSenha.Equals(_confirmacaoNovaSenha))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "A Confirmação de Senha está diferente da Nova Senha.", "OK");
                    return;
                }

                // The CPF comes from the locally stored last user, not from this screen, so it
                // depends on one having been saved earlier, as EsqueceuSenhaViewModel does after a
                // reset.
                await _alterarSenhaExpiradaUseCase.AlterarSenhaExpirada(DadosSettings.ObtemCpfUltimoUsuario(), SenhaAtual, NovaSenha, dataNascimento);

                // Reached only when the use case call returns without throwing; the response
                // itself is not inspected here.
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Senha alterada com sucesso!", "OK");

                // The previous page receives a success flag and the new password under these two
                // keys.
                var parameters = new NavigationParameters
                {
                    { "paramAlteracaoSenhaSucesso", true },
                    { "paramAlteracaoSenhaNovaSenha", _novaSenha }
                };

                await _navigationService.GoBackAsync(parameters);
            });

        private async Task ExecuteExibirRegrasSenhaAsync() =>
            await doAsync(async () =>
            {
                var regrasSenhaResponse = await _getInformacaoEstaticaUseCase.ObterInformacaoEstatica("APP_PASSWORD_RULE");

                // Only the first entry of the returned list is used as the alert body.
                await _pageDialogService.DisplayAlertAsync("Regras de formação da senha", regrasSenhaResponse.ListaInformacaoEstatica[0].Descricao, "OK");
            });


    }
}
