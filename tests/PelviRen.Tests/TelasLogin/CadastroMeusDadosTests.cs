/*
 * Tests two login-area flows through Falso recorders, whose Respostas dictionary scripts answers
 * by method name and whose Chamadas list records each call's method and arguments. The gov.br
 * sign-in runs for account levels "1" and "2", and the token and CPF from the scripted answers
 * must reach the level query. Level "2" must lead on and store the CPF, while level "1" must go to
 * the security-level page. The password change must do nothing while the confirmation differs,
 * then call the use case, store the new password and go back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Cadastro.GovBr.Views.ViewModel;
using PelviRen.Features.MeusDados.Domain;
using PelviRen.Features.MeusDados.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Xunit;

namespace PelviRen.Tests.TelasLogin
{
    // Rules of the gov.br sign-in and of the logged-in password change.
    public class CadastroMeusDadosTests
    {
        readonly Falso<INavigationService> _navegacao = Falso<INavigationService>.Criar();
        readonly Falso<IDadosSettings> _settings = Falso<IDadosSettings>.Criar();
        readonly IPageDialogService _dialogos = Falso<IPageDialogService>.Criar().Objeto;
        readonly ITelemetria _telemetria = Falso<ITelemetria>.Criar().Objeto;

        /// <summary>
        /// Each row pairs a returned level with the page the last navigation must reach.
        /// </summary>
        [Theory]
        [InlineData("1", "AumentoNivelSegurancaPage")]
        [InlineData("2", "OtimaNoticiaPage")]
        public void GovBr_pede_nivel_prata_e_so_com_ele_segue_para_o_login(string nivel, string tela)
        {
            var govBr = Falso<IGovBrServices>.Criar();
            // The token and CPF scripted here are expected back as the level query's arguments.
            govBr.Respostas["AutenticarAsync"] = _ => new GovBrOAuthToken { AccessToken = "token" };
            govBr.Respostas["ObterCpfAsync"] = _ => "52998224725";
            govBr.Respostas["ObterNiveisContaAsync"] = _ => new NivelContaGovBrResponse { Niveis = new List<NivelContaGovBr> { new NivelContaGovBr { Id = nivel } } };
            // A CPF the investors' server does not know signs in with no token: on to the login page.
            var autenticacao = Falso<PelviRen.Seguranca.IServicoAutenticacao>.Criar();
            autenticacao.Respostas["LoginAsync"] = _ => new PelviRen.Seguranca.OauthTokenResponse { StatusLogin = "2" };
            var vm = new GovBrViewModel(_navegacao.Objeto, _dialogos, _telemetria, _settings.Objeto, govBr.Objeto,
                Falso<IDadosSessao>.Criar().Objeto, new Prism.Events.EventAggregator(), Falso<PelviRen.Features.Login.Domain.IHasRegistroAparelhoUseCase>.Criar().Objeto,
                Falso<IDadosSeguranca>.Criar().Objeto, autenticacao.Objeto, Falso<PelviRen.Features.Login.Domain.IGetDadosCadastraisUseCase>.Criar().Objeto,
                Falso<PelviRen.Features.Login.Domain.IGetInstituicoesFinanceirasUseCase>.Criar().Objeto);

            ((ICommand)vm.CadastroComGovBrCommand).Execute(new Xamarin.Forms.CheckBox { IsChecked = false });
            // An unticked checkbox stops the flow before any gov.br call.
            Assert.Empty(govBr.Chamadas);

            ((ICommand)vm.CadastroComGovBrCommand).Execute(new Xamarin.Forms.CheckBox { IsChecked = true });

            Assert.Equal(new object[] { "token", "52998224725" }, govBr.Chamada("ObterNiveisContaAsync"));
            Assert.Equal(tela, _navegacao.Chamadas.Last().Args[0]);
            // The CPF is saved as the last user only for level "2".
            Assert.Equal(nivel == "2", _settings.Chamadas.Any(c => c.Metodo == "SalvarCpfUltimoUsuario" && (string)c.Args[0] == "52998224725"));
        }

        [Fact]
        public void MeusDados_alterar_senha_confere_a_confirmacao_e_guarda_a_nova_senha()
        {
            var alterarSenha = Falso<IAlterarSenhaUseCase>.Criar();
            var sessao = Falso<IDadosSessao>.Criar();
            sessao.Respostas["ObterUsuarioLogado"] = _ => new Usuario { CPF = "52998224725" };
            var seguranca = Falso<IDadosSeguranca>.Criar();
            // The confirmation differs from the new password only in its last character.
            var vm = new MeusDadosAlterarSenhaViewModel(_navegacao.Objeto, _dialogos, _telemetria, _settings.Objeto,
                alterarSenha.Objeto, Falso<IGetInformacaoEstaticaUseCase>.Criar().Objeto, sessao.Objeto, seguranca.Objeto)
            { SenhaAtual = "Tesouro2024", NovaSenha = "NovaSenha99", ConfirmacaoNovaSenha = "NovaSenha98" };

            ((ICommand)vm.AlterarSenhaCommand).Execute(null);
            // A mismatched confirmation must not reach the use case.
            Assert.Empty(alterarSenha.Chamadas);

            vm.ConfirmacaoNovaSenha = "NovaSenha99";
            ((ICommand)vm.AlterarSenhaCommand).Execute(null);

            // The CPF comes from the logged user in the session, followed by the current and the
            // new password.
            Assert.Equal(new object[] { "52998224725", "Tesouro2024", "NovaSenha99" }, alterarSenha.Chamada("AlterarSenhaUsuario"));
            // The new password is stored together with the CPF.
            Assert.Equal(new object[] { "52998224725", "NovaSenha99" }, seguranca.Chamada("SalvarSenhaUsuarioAsync"));
            // The screen closes by going back, not by navigating to a page.
            Assert.Equal("GoBackAsync", _navegacao.Chamadas.Last().Metodo);
        }
    }
}
