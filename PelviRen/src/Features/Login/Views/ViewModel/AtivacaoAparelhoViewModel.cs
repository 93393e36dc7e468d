/*
 * Runs the device activation screen that the login opens when credentials are refused and the
 * device has no registration. On arrival it reads the CPF and password from the navigation
 * parameters and starts the registration request at once. An HTTP failure or return code "1" sends
 * the user back; otherwise TextoAtivacao asks for the code sent to the registered email. The two
 * commands then submit that code or repeat the registration to resend it. IsRegistroEmAndamento is
 * raised before every request and lowered on each exit path, and TextoRegistroEmAndamento can also
 * be changed from elsewhere through an aggregator event.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using PelviRen.Features.Login.Domain;
using PelviRen.Utils;
using PelviRen.Commando;
using PelviRen.Eventos;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Login.Views.ViewModel
{
    public class AtivacaoAparelhoViewModel : TDBaseViewModel, INavigatedAware, IInitialize
    {
        private string _codigoAtivacao;
        public string CodigoAtivacao
        {
            get { return _codigoAtivacao; }
            set { SetProperty(ref _codigoAtivacao, value); }
        }

        private string _textoAtivacao;
        public string TextoAtivacao
        {
            get { return _textoAtivacao; }
            set { SetProperty(ref _textoAtivacao, value); }
        }

        private string _textoRegistroEmAndamento;
        public string TextoRegistroEmAndamento
        {
            get { return _textoRegistroEmAndamento; }
            set { SetProperty(ref _textoRegistroEmAndamento, value); }
        }

        private bool _isRegistroEmAndamento;
        public bool IsRegistroEmAndamento
        {
            get { return _isRegistroEmAndamento; }
            set { SetProperty(ref _isRegistroEmAndamento, value); }
        }

        /// <summary>
        /// Filled in OnNavigatedTo and reused by every request on this page; when the base login
        /// view model opens this page, it sends the CPF with its non-digit characters already
        /// stripped.
        /// </summary>
        public string CpfLogin { get; set; }
        public string SenhaLogin { get; set; }

        private readonly ISaveRegistroAparelhoUseCase _saveRegistroAparelhoUseCase;
        private readonly IPostAtivarAparelhoUseCase _postAtivarAparelhoUseCase;
        private readonly IEventAggregator _eventAggregator;

        public TDCommand AtivarAparelhoCommand
        {
            get
            {
                // Each read of the property builds a new command around
                // ExecuteAtivarAparelhoAsync.
                return new TDCommand(async () => await ExecuteAtivarAparelhoAsync());
            }
        }

        public TDCommand ReenviarCodigoAtivacaoCommand
        {
            get
            {
                return new TDCommand(async () => await ExecuteReenviarCodigoAtivacaoAsync());
            }
        }

        public AtivacaoAparelhoViewModel(IPageDialogService pageDialogService, INavigationService navigationService,
                IDadosSettings dadosSettings,
                ISaveRegistroAparelhoUseCase saveRegistroAparelhoUseCase,
                IPostAtivarAparelhoUseCase postAtivarAparelhoUseCase,
                IEventAggregator eventAggregator,
                ITelemetria telemetria)
        : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _saveRegistroAparelhoUseCase = saveRegistroAparelhoUseCase;
            _postAtivarAparelhoUseCase = postAtivarAparelhoUseCase;
            _eventAggregator = eventAggregator;
            // Published text is delivered on the UI thread, so the setter raises PropertyChanged
            // on the UI thread.
            _eventAggregator.GetEvent<AtualizaTextoRegistroEmAndamentoEvent>().Subscribe(AtualizaTextoRegistroEmAndamento, ThreadOption.UIThread);
        }

        public void AtualizaTextoRegistroEmAndamento(string texto)
        {
            TextoRegistroEmAndamento = texto;
        }

        /// <summary>
        /// Prism calls Initialize before OnNavigatedTo, so the busy flag and waiting text are
        /// already set when the page first appears, before the registration call is made.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            IsRegistroEmAndamento = true;
            AtualizaTextoRegistroEmAndamento("Realizando registro do aparelho com o DrataDex, aguarde... \r\n\r\n (Esse processo pode demorar um pouco, mas será executado apenas uma vez)");
        }

        /// <summary>
        /// The method is async void because INavigatedAware's signature is void, so an exception
        /// escaping ExecutarRegistroAparelhoAsync does not reach the navigation caller.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            CpfLogin = (string)parameters["paramCpfLogin"];
            SenhaLogin = (string)parameters["paramSenhaLogin"];

            await ExecutarRegistroAparelhoAsync();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        /// <summary>
        /// Has three outcomes: an HTTP failure shows an alert and goes back, return code "1" goes
        /// back and then throws SenhaErradaException, and any other response keeps the page open
        /// for the code.
        /// </summary>
        private async Task ExecutarRegistroAparelhoAsync()
        {
            IsRegistroEmAndamento = true;
            await doAsync(async () =>
            {
                AtualizaTextoRegistroEmAndamento("Realizando registro do aparelho com o DrataDex, aguarde... \r\n\r\n (Esse processo pode demorar um pouco, mas será executado apenas uma vez)");

                var cryptoKeyRequestResponse = await _saveRegistroAparelhoUseCase.RegistrarAparelho(CpfLogin, SenhaLogin);
                if (cryptoKeyRequestResponse.SucessoChamadaHTTP == false)
                {
                    // The CPF is stored as the last user before the page is left, and the alert is
                    // awaited before the page is popped.
                    DadosSettings.SalvarCpfUltimoUsuario(CpfLogin);
                    IsRegistroEmAndamento = false;
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
                    await _navigationService.GoBackAsync();
                    return;
                }

                // Return code "1" is treated as a wrong password; the page is popped first, so the
                // exception leaves the lambda only after the login screen is back on top.
                if (cryptoKeyRequestResponse.BizSts.CodigoRetorno == "1")
                {
                    DadosSettings.SalvarCpfUltimoUsuario(CpfLogin);
                    IsRegistroEmAndamento = false;
                    await _navigationService.GoBackAsync();
                    throw new SenhaErradaException();
                }

                // Reached only when the HTTP call succeeded and the return code is not "1"; the
                // address comes from DadosCadastrais in the registration response.
                TextoAtivacao = "Informe o código de ativação do aparelho recebido no email " + cryptoKeyRequestResponse.DadosCadastrais.Email;
                IsRegistroEmAndamento = false;
            });
        }

        /// <summary>
        /// The success alert depends only on AtivarAparelho returning without an exception; the
        /// page then goes back with paramAtivacaoRealizadaSucesso = true, and the CPF is saved as
        /// the last user.
        /// </summary>
        private async Task ExecuteAtivarAparelhoAsync()
        {
            IsRegistroEmAndamento = true;
            await doAsync(async () =>
            {
                var ativacaoPostResponse = await _postAtivarAparelhoUseCase.AtivarAparelho(CpfLogin, SenhaLogin, CodigoAtivacao);

                await _pageDialogService.DisplayAlertAsync("DrataDex", "Aparelho ativado com sucesso!", "OK");
                DadosSettings.SalvarCpfUltimoUsuario(CpfLogin);

                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("paramAtivacaoRealizadaSucesso", true);
                IsRegistroEmAndamento = false;
                await _navigationService.GoBackAsync(navigationParameters);
            });
            // A refused code leaves the field on screen for another try.
            IsRegistroEmAndamento = false;
        }

        /// <summary>
        /// Differs from the first registration in where the user ends up: an HTTP failure only
        /// shows the alert and stays on this page, without saving the CPF or going back, and return
        /// code "1" throws without popping the page.
        /// </summary>
        private async Task ExecuteReenviarCodigoAtivacaoAsync()
        {
            IsRegistroEmAndamento = true;
            await doAsync(async () =>
            {
                AtualizaTextoRegistroEmAndamento("Realizando registro do aparelho com o DrataDex, aguarde... \r\n\r\n (Esse processo pode demorar um pouco, mas será executado apenas uma vez)");
                var cryptoKeyRequestResponse = await _saveRegistroAparelhoUseCase.RegistrarAparelho(CpfLogin, SenhaLogin);
                // Resending repeats the full registration with the HTTP and return-code checks
                // used on the first registration.
                if (cryptoKeyRequestResponse.SucessoChamadaHTTP == false)
                {
                    IsRegistroEmAndamento = false;
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "O aplicativo se comportou de forma inesperada. Tente novamente mais tarde.", "OK");
                    return;
                }

                if (cryptoKeyRequestResponse.BizSts.CodigoRetorno == "1")
                {
                    IsRegistroEmAndamento = false;
                    throw new SenhaErradaException();
                }

                // The same response field used by the first registration supplies the email
                // address, so the message names the address the new code went to.
                TextoAtivacao = "Código de ativação reenviado para o email " + cryptoKeyRequestResponse.DadosCadastrais.Email;
                IsRegistroEmAndamento = false;
            });
        }
    }
}
