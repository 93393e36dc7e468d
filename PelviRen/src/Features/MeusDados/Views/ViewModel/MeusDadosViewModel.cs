/*
 * Backs the personal-data screen. Each navigation to it runs three steps in order: load
 * registration data and the logged-in CPF, read biometric support and the stored preference, then
 * ask the platform whether push notifications are registered. The order matters because the load
 * sets AutorizacaoPush from the current EnablePush, and VerificarPush then replaces it with the
 * platform's answer. Three commands act on the screen: open the app settings, navigate to the
 * password-change page, and save or clear the biometric preference.
 */
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.MeusDados.Domain;
using PelviRen.Helpers;
using PelviRen.Models;
using PelviRen.Notificacoes;
using PelviRen.Servicos;
using Xamarin.Forms;

namespace PelviRen.Features.MeusDados.Views.ViewModel
{
    public class MeusDadosViewModel : TDBaseViewModel, INavigatedAware
    {
        private DadosCadastrais _dadosCadastrais;
        /// <summary>
        /// The property is getter-only, so bindings keep this one instance; each load clears it and
        /// refills it sorted by name instead of replacing it.
        /// </summary>
        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesInvestidor { get; }

        public DadosCadastrais DadosCadastrais
        {
            get => _dadosCadastrais;
            set => SetProperty(ref _dadosCadastrais, value);
        }

        private string _cpf;
        public string CPF
        {
            get => _cpf;
            set => SetProperty(ref _cpf, value);
        }

        private string _autorizacaoSMS;
        public string AutorizacaoSMS
        {
            get => _autorizacaoSMS;
            set => SetProperty(ref _autorizacaoSMS, value);
        }
        private string _autorizacaoPush;
        public string AutorizacaoPush
        {
            get => _autorizacaoPush;
            set => SetProperty(ref _autorizacaoPush, value);
        }

        /// <summary>
        /// Starts true, so the first load shows the confirmed icon until VerificarPush reads the
        /// real state. It also goes back to true when that check throws.
        /// </summary>
        bool _enablePush = true;
        public bool EnablePush
        {
            get => _enablePush;
            set => SetProperty(ref _enablePush, value);
        }

        private string _CelularFormatado;
        public string CelularFormatado
        {
            get => _CelularFormatado;
            set => SetProperty(ref _CelularFormatado, value);
        }

        private string _Email;
        public string Email
        {
            get => _Email;
            set => SetProperty(ref _Email, value);
        }

        private string _HabilitadoFormatado;
        public string HabilitadoFormatado
        {
            get => _HabilitadoFormatado;
            set => SetProperty(ref _HabilitadoFormatado, value);
        }

        private string _SuspensoFormatado;
        public string SuspensoFormatado
        {
            get => _SuspensoFormatado;
            set => SetProperty(ref _SuspensoFormatado, value);
        }

        private bool _isSwitchBiometriaLigado;
        public bool IsSwitchBiometriaLigado
        {
            get => _isSwitchBiometriaLigado;
            set => SetProperty(ref _isSwitchBiometriaLigado, value);
        }

        /// <summary>
        /// Height of the institutions list, which sits inside the page's scroll: one card each.
        /// </summary>
        private double _listHeight;
        public double ListHeight
        {
            get => _listHeight;
            set => SetProperty(ref _listHeight, value);
        }

        private bool _isAparelhoComBiometria;
        public bool IsAparelhoComBiometria
        {
            get => _isAparelhoComBiometria;
            set => SetProperty(ref _isAparelhoComBiometria, value);
        }

        private readonly IDadosSeguranca _dadosSeguranca;
        private readonly IDadosSessao _dadosSessao;
        private readonly IBiometria _biometria;
        private readonly IGetDadosCadastraisUsuarioUseCase _getDadosCadastraisUseCase;

        /// <summary>
        /// These are expression-bodied, so every read of a command property builds a new command
        /// instance.
        /// </summary>
        public DelegateCommand EnablePushCommand => new DelegateCommand(() => HandlePushNotificationExecute());
        public TDCommand AlterarSenhaCommand => new TDCommand(async () => await ExecuteAlterarSenhaAsync());
        public TDCommand EnableFingerprintCommand => new TDCommand(async () => await HabilitarBiometriaAsync());

        public MeusDadosViewModel(
            IGetDadosCadastraisUsuarioUseCase getDadosCadastraisUseCase,
            IDadosSessao dadosSessao,
            INavigationService navigationService,
            ITelemetria telemetria,
            IDadosSettings dadosSettings,
            IDadosSeguranca dadosSeguranca, 
            IBiometria biometria,
            IPageDialogService pageDialogService) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDadosCadastraisUseCase = getDadosCadastraisUseCase;
            _dadosSessao = dadosSessao;
            _dadosSeguranca = dadosSeguranca;
            _biometria = biometria;
            ListaInstituicoesInvestidor = new ObservableCollection<InstituicaoFinanceira>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// The awaits run the steps one after another. VerificarPush has to come last, or the load
        /// would overwrite its AutorizacaoPush with a stale value.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            await CarregaInformacoesAsync();
            await SetarInformacoesBiometriaAsync();
            VerificarPush();

        }

        private async Task CarregaInformacoesAsync()
        {
            await doAsync(async () =>
            {
                // Clearing before the request means a repeat navigation can't duplicate entries.
                // The list stays empty while the request is pending.
                ListaInstituicoesInvestidor.Clear();
                var response = await _getDadosCadastraisUseCase.GetDadosCadastrais();
                DadosCadastrais = response.DadosCadastrais;
                // The CPF comes from the session's logged-in user, not from the registration
                // response.
                CPF = _dadosSessao.ObterUsuarioLogado().CPFFormatado;
                Email = DadosCadastrais.Email;
                CelularFormatado = DadosCadastrais.CelularFormatado;
                HabilitadoFormatado = DadosCadastrais.HabilitadoFormatado;
                SuspensoFormatado = DadosCadastrais.SuspensoFormatado;
                // This is a provisional value from EnablePush as it stands now: true on the first
                // visit, otherwise whatever the previous visit left. VerificarPush corrects it
                // afterwards.
                AutorizacaoPush = EnablePush ? "iconConfirmado.svg" : "iconNaoConfirmado.svg";
                AutorizacaoSMS = DadosCadastrais.AutorizacaoSMS ? "iconConfirmado.svg" : "iconNaoConfirmado.svg";

                // Institutions are sorted by Nome in ascending order. ToList takes a snapshot
                // before the ObservableCollection is modified.
                foreach (InstituicaoFinanceira i in response.ListaInstituicaoFinanceira.OrderBy(eci => eci.Nome).ToList())
                {
                    ListaInstituicoesInvestidor.Add(i);
                }
                // Each card is 200 units tall, so three institutions give 3 × 200 = 600. An empty
                // list gives 0.
                ListHeight = ListaInstituicoesInvestidor.Count * 200;
            });
        }

        private async Task SetarInformacoesBiometriaAsync()
        {
            IsAparelhoComBiometria = await _biometria.AparelhoPossuiBiometriaAsync();
            // The switch shows on only when the device supports biometrics and the saved
            // preference is on. Without device support it stays off whatever was saved.
            IsSwitchBiometriaLigado = IsAparelhoComBiometria && DadosSettings.IsBiometriaLigada();
        }

        private void HandlePushNotificationExecute()
        {
            // EnablePush is not refreshed here. A change made in the system settings shows only
            // after the next OnNavigatedTo runs VerificarPush.
            DependencyService.Get<ISettingsHelper>().OpenAppSettings();
        }

        async Task ExecuteAlterarSenhaAsync()
        {
            await _navigationService.NavigateAsync("MeusDadosAlterarSenhaPage");
        }

        private async Task HabilitarBiometriaAsync()
        {
            // Enabling needs both device support and the switch on. Every other combination falls
            // to the else branch and disables biometrics.
            if (IsAparelhoComBiometria && IsSwitchBiometriaLigado)
            {
                // The previous preference is read before it is overwritten, so the alert appears
                // only when biometrics go from off to on, not when they are already on.
                bool exibirAlert = !DadosSettings.IsBiometriaLigada();
                DadosSettings.SalvarUsarBiometria(true);

                if (exibirAlert)
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "Você poderá utilizar o leitor de digital na próxima vez em que for entrar no aplicativo.", "OK");
                }
            }
            else
            {
                // The CPF is the last user's CPF from settings, not the session user's. The
                // preference is saved as false first, then that CPF's stored password is cleared.
                var cpf = DadosSettings.ObtemCpfUltimoUsuario();
                DadosSettings.SalvarUsarBiometria(false);
                await _dadosSeguranca.LimparSenhaUsuarioAsync(cpf);
            }
        }

        private void VerificarPush()
        {
            try
            {
                // Any failure, whether resolving the platform service or calling it, falls into
                // the catch below.
                EnablePush = DependencyService.Get<INotificationsInterface>().registeredForNotifications();
                AutorizacaoPush = EnablePush ? "iconConfirmado.svg" : "iconNaoConfirmado.svg";
            }
            catch (Exception)
            {
                // On failure only EnablePush is reset. AutorizacaoPush keeps the icon set during
                // the load.
                EnablePush = true;
            }

        }
    }
}
