/*
 * Drives the CPF step (LoginViewModel) and the password step (LoginSenhaViewModel) with Falso
 * fakes, asserting on the calls the navigation and authentication fakes record. The CPF step must
 * validate the CPF before it enables its button. It then hands the bare digits and the post-login
 * destination to the password page. The password step calls LoginAsync with CPF and password, then
 * either opens the logged-in home or goes back with paramBackOrigemLogin, the flag the landing
 * page reacts to in InicioTests. It must also log in again on return from device activation or
 * from a password change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Login.Domain;
using PelviRen.Features.Login.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using Xunit;

namespace PelviRen.Tests.TelasLogin
{
    // Rules of the two login steps: CPF, then password, and where a successful login goes.
    public class LoginTests
    {
        readonly Falso<INavigationService> _navegacao = Falso<INavigationService>.Criar();
        readonly Falso<IDadosSettings> _settings = Falso<IDadosSettings>.Criar();
        readonly Falso<IServicoAutenticacao> _autenticacao = Falso<IServicoAutenticacao>.Criar();
        readonly IPageDialogService _dialogos = Falso<IPageDialogService>.Criar().Objeto;
        readonly ITelemetria _telemetria = Falso<ITelemetria>.Criar().Objeto;

        object[] UltimaNavegacao => _navegacao.Chamadas.Last().Args;

        /// <summary>
        /// The commands here take no parameter, so null is passed.
        /// </summary>
        static void Executar(ICommand comando) => comando.Execute(null);

        /// <summary>
        /// Answers every collaborator the password step calls after authenticating: registration
        /// data with a name, an empty institution list and one fixed LoginAsync response.
        /// GoBackAsync succeeds here, unlike the root case in InicioTests, so the go-back path can
        /// complete.
        /// </summary>
        LoginSenhaViewModel CriarLoginSenha()
        {
            var dadosCadastrais = Falso<IGetDadosCadastraisUseCase>.Criar();
            dadosCadastrais.Respostas["GetDadosCadastrais"] = _ => new InvestorRegistrationDataResponse { DadosCadastrais = new DadosCadastrais { Nome = "Investidor" } };
            var instituicoes = Falso<IGetInstituicoesFinanceirasUseCase>.Criar();
            instituicoes.Respostas["GetInstituicoesFinanceirasUsuario"] = _ => new InvestorFinancialInstitutionResponse { ListaInstituicaoFinanceira = new List<InstituicaoFinanceira>() };
            _autenticacao.Respostas["LoginAsync"] = _ => new OauthTokenResponse { StatusLogin = "1", NomeUsuario = "Investidor" };
            _navegacao.Respostas["GoBackAsync"] = _ => new NavigationResult { Success = true };
            return new LoginSenhaViewModel(_dialogos, _navegacao.Objeto, _settings.Objeto, _telemetria, Falso<IDadosSessao>.Criar().Objeto, new EventAggregator(),
                Falso<IHasRegistroAparelhoUseCase>.Criar().Objeto, Falso<IDadosSeguranca>.Criar().Objeto, _autenticacao.Objeto, dadosCadastrais.Objeto, instituicoes.Objeto,
                Falso<IBiometria>.Criar().Objeto);
        }

        [Fact]
        public void Login_so_continua_com_cpf_valido_e_leva_os_digitos_e_o_destino()
        {
            var vm = new LoginViewModel(_dialogos, _navegacao.Objeto, _settings.Objeto, _telemetria, Falso<IDadosSessao>.Criar().Objeto, new EventAggregator(),
                Falso<IHasRegistroAparelhoUseCase>.Criar().Objeto, Falso<IDadosSeguranca>.Criar().Objeto, _autenticacao.Objeto,
                Falso<IGetDadosCadastraisUseCase>.Criar().Objeto, Falso<IGetInstituicoesFinanceirasUseCase>.Criar().Objeto);
            // This destination has to travel on to the password page.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramTelaDestinoAposLogin", "InvestirCarrinhoPage")));

            // These are the same digits with the last check digit changed. The CPF is invalid, so
            // the button stays disabled and shows the disabled style.
            vm.CpfUsuarioText = "529.982.247-24";
            Assert.False(vm.IsBotaoHabilitado);
            Assert.Equal(EnumTipoBotao.DESABILITADO, vm.TipoBotaoAcao);

            // The valid CPF switches the button to its primary style, and the command then
            // navigates.
            vm.CpfUsuarioText = "529.982.247-25";
            Executar(vm.EntrarCommand);

            Assert.Equal(EnumTipoBotao.PRIMARIO, vm.TipoBotaoAcao);
            Assert.Equal("LoginSenhaPage", UltimaNavegacao[0]);
            var parametros = (INavigationParameters)UltimaNavegacao[1];
            // The mask is stripped: "529.982.247-25" arrives as "52998224725".
            Assert.Equal("52998224725", parametros["paramCpfLogin"]);
            Assert.Equal("InvestirCarrinhoPage", parametros["paramTelaDestinoAposLogin"]);
        }

        /// <summary>
        /// With no destination, the user lands on the logged-in home by an absolute URI. With a
        /// destination, the password page goes back instead, and paramBackOrigemLogin tells the
        /// page that asked for the login to continue.
        /// </summary>
        [Theory]
        [InlineData(null, "DrataDex:///Menu/TDNavigationPage/InicioLogadoPage")]
        [InlineData("InvestirCarrinhoPage", null)]
        public void LoginSenha_com_sucesso_vai_ao_inicio_ou_volta_a_quem_pediu_o_login(string destino, string telaEsperada)
        {
            var vm = CriarLoginSenha();
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramCpfLogin", "52998224725"), ("paramTelaDestinoAposLogin", destino)));
            vm.SenhaUsuario = "senha123";

            Executar(vm.EntrarCommand);

            // Single also fails if LoginAsync ran twice, so one tap must authenticate exactly
            // once, with the CPF first and the password second.
            Assert.Equal(new object[] { "52998224725", "senha123" }, _autenticacao.Chamadas.Where(c => c.Metodo == "LoginAsync").Select(c => c.Args).Single());
            // Only the final navigation call is checked, whichever method made it.
            var ultima = _navegacao.Chamadas.Last();
            if (telaEsperada != null)
            {
                Assert.Equal(telaEsperada, ultima.Args[0]);
            }
            else
            {
                Assert.Equal("GoBackAsync", ultima.Metodo);
                // For GoBackAsync the parameters are the first argument, not the second.
                Assert.True(((INavigationParameters)ultima.Args[0]).ContainsKey("paramBackOrigemLogin"));
            }
        }

        [Fact]
        public void LoginSenha_entra_de_novo_apos_ativar_o_aparelho_e_apos_trocar_a_senha_expirada()
        {
            var vm = CriarLoginSenha();
            // No destination is given, since this test only counts the logins.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramCpfLogin", "52998224725")));
            vm.SenhaUsuario = "senha123";

            // A return after a successful activation must run the login again with the password
            // already typed.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.Back, ("paramAtivacaoRealizadaSucesso", true)));
            // After a password change, the new password from the parameters replaces the old one
            // for the retry.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.Back, ("paramAlteracaoSenhaSucesso", true), ("paramAlteracaoSenhaNovaSenha", "nova456")));

            // Exactly two logins must happen, in this order. The password is argument index 1.
            Assert.Equal(new[] { "senha123", "nova456" }, _autenticacao.Chamadas.Where(c => c.Metodo == "LoginAsync").Select(c => c.Args).Select(a => (string)a[1]));
        }
    }
}
