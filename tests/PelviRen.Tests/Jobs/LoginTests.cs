/*
 * Checks the login jobs on the phone's screens, then the rules under them by calling the app's
 * services directly. Screen tests mostly log in the default investor through Telefone.Entrar().
 * Tests that change a password run inside SemMudarASenha, so the stored values come back even when
 * an assertion throws. Direct reads and writes of the shared back end happen under Backend.Trava,
 * and a changed gov.br CPF is restored in a finally block. Service tests build a fresh app with
 * ambiente.NovoApp and log in through EntrarAsync.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Logging in and the investor's own data, typed at the phone's screens.
    [Collection("Ambiente")]
    public class LoginTests
    {
        /// <summary>
        /// This fixture is shared with the other test classes in the "Ambiente" collection.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public LoginTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        /// <summary>Runs the job, then gives the investor back the password the data file gave them.</summary>
        void SemMudarASenha(string cpf, Action job)
        {
            // Saves both the password and its expired flag before the job. Writing both back in
            // finally means a failing assertion still leaves this CPF loginable for the next test.
            string senha;
            bool expirada;
            lock (ambiente.Backend.Trava)
                (senha, expirada) = (ambiente.Backend.Investidor(cpf).Senha, ambiente.Backend.Investidor(cpf).SenhaExpirada);
            try { job(); }
            finally
            {
                lock (ambiente.Backend.Trava)
                    (ambiente.Backend.Investidor(cpf).Senha, ambiente.Backend.Investidor(cpf).SenhaExpirada) = (senha, expirada);
            }
        }

        [Fact]
        public void Entrar_com_cpf_e_senha()
        {
            var telefone = new Telefone(ambiente);
            // A CPF with wrong check digits is refused by the page: Continuar stays there.
            Assert.Contains("== LoginPage ==", telefone.Fazer("tap Entrar com CPF", "type 3 52998224726", "tap Continuar"));

            // A fresh Telefone starts again from the first screen, because the previous one stayed
            // on the login page.
            telefone = new Telefone(ambiente);
            Assert.Contains("== Meus Investimentos ==", telefone.Entrar());
            Assert.Contains("Olá, Maria!", telefone.Fazer("menu"));

            // Logs out, confirms, comes back through Entrar com CPF and sends a wrong password.
            // The resulting alert is closed with OK.
            telefone.Fazer("tap Sair", "answer Sim", "tap Entrar com CPF", "tap Continuar", "type Senha errada", "tap Continuar");
            Assert.Contains("Usuário e/ou senha inválidos", telefone.Tela);
            telefone.Fazer("answer OK");
        }

        [Fact]
        public void Primeiro_login_no_aparelho_ativa_com_o_codigo_enviado()
        {
            var telefone = new Telefone(ambiente);
            // On a phone that is not yet activated, a correct password leads to the activation
            // step. That step names where the code was sent.
            telefone.Fazer("tap Entrar com CPF", "type 3 52998224725", "tap Continuar", "type Senha Tesouro2024", "tap Continuar");
            Assert.Contains("recebido no email maria.souza@exemplo.com.br", telefone.Tela);

            // A code of zeros is refused with an alert.
            Assert.Contains("Código de ativação inválido.", telefone.Fazer("type 3 000000", "tap Ativar Aparelho"));

            // The button takes one tap a second (TDCommand): a person types the code again meanwhile.
            System.Threading.Thread.Sleep(1000);
            // After the wait, closes the alert and types the code the back end issued for this
            // CPF, read through Telefone.CodigoAtivacao.
            telefone.Fazer("answer OK", "type 3 " + telefone.CodigoAtivacao("52998224725"), "tap Ativar Aparelho");
            Assert.Contains("Aparelho ativado com sucesso!", telefone.Tela);
            Assert.Contains("== Meus Investimentos ==", telefone.Fazer("answer OK"));
        }

        [Fact]
        public void Entrar_com_biometria_ligada_em_meus_dados()
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            // Control 15 in Meus Dados switches fingerprint login on. The app answers that the
            // reader will be used next time.
            telefone.Fazer("menu", "tap Meus Dados", "toggle 15");
            Assert.Contains("leitor de digital na próxima vez", telefone.Tela);
            telefone.Fazer("answer OK", "menu", "tap Sair", "answer Sim");

            // A failed fingerprint leaves the user on the start page. A successful one goes
            // straight to Meus Investimentos.
            telefone.Fazer("finger fail", "tap Entrar com CPF");
            Assert.Contains("== InicioNaoLogadoComTransicaoPage ==", telefone.Tela);

            telefone.Fazer("finger ok", "tap Entrar com CPF");
            Assert.Contains("== Meus Investimentos ==", telefone.Tela);
        }

        [Fact]
        public void Govbr_entra_com_nivel_suficiente_e_pede_aumento_com_nivel_baixo()
        {
            var telefone = new Telefone(ambiente);
            // The first tap opens the gov.br page. Toggle 2 followed by a second tap completes the
            // login.
            Assert.Contains("== GovBrPage ==", telefone.Fazer("tap Entrar com GOV.BR"));
            Assert.Contains("== Meus Investimentos ==", telefone.Fazer("toggle 2", "tap Entrar com GOV.BR"));
            Assert.Contains("Olá, Maria!", telefone.Fazer("menu"));

            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.CpfGovBrPadrao = "39053344705";
            try
            {
                telefone = new Telefone(ambiente);
                Assert.Contains("== AumentoNivelSegurancaPage ==", telefone.Fazer("tap Entrar com GOV.BR", "toggle 2", "tap Entrar com GOV.BR"));
            }
            finally
            {
                lock (ambiente.Backend.Trava)
                    ambiente.Backend.Dados.CpfGovBrPadrao = "52998224725";
            }
        }

        [Fact]
        public void Esqueci_a_senha_envia_o_link_para_o_email()
        {
            SemMudarASenha("52998224725", () =>
            {
                var telefone = new Telefone(ambiente);
                // The forgot-password page opens with the typed CPF already formatted in its
                // field.
                telefone.Fazer("tap Entrar com CPF", "type 3 52998224725", "tap Continuar", "tap Esqueci minha senha/Primeiro acesso");
                Assert.Contains("Digite seu CPF: \"529.982.247-25\"", telefone.Tela);
                // Control 5 takes the birth date. Solicitar answers with a masked address.
                Assert.Contains("Enviamos um link para o seu email: ma*********@exemplo.com.br", telefone.Fazer("type 5 12/04/1985", "tap Solicitar"));
                telefone.Fazer("answer OK");
            });
        }

        [Fact]
        public void Senha_expirada_e_trocada_e_o_login_continua()
        {
            SemMudarASenha("39053344705", () =>
            {
                var telefone = new Telefone(ambiente);
                // This investor's password is expired, so the login ends on the request to set a
                // new one.
                Assert.Contains("Agora defina uma nova senha", telefone.Entrar("39053344705", "Joao2025x"));
                telefone.Fazer("answer OK", "tap Conheça as regras para a senha");
                Assert.Contains("A senha deve ter no mínimo 8 caracteres", telefone.Tela);

                // Control 3 takes the birth date, control 6 the old password, and controls 8 and
                // 10 the new password twice.
                telefone.Fazer("answer OK", "type 3 30/11/1972", "type 6 Joao2025x", "type 8 Joao2026y", "type 10 Joao2026y", "tap Salvar");
                Assert.Contains("Senha alterada com sucesso!", telefone.Tela);
                Assert.Contains("== Meus Investimentos ==", telefone.Fazer("answer OK"));
            });
        }

        [Fact]
        public void Meus_dados_mostra_o_cadastro_e_guarda_as_chaves()
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            var tela = telefone.Fazer("menu", "tap Meus Dados");
            Assert.Contains("Maria Aparecida Souza", tela);
            Assert.Contains("529.982.247-25", tela);
            Assert.Contains("maria.souza@exemplo.com.br", tela);
            Assert.Contains("+55 61 99876-5432", tela);
            Assert.Contains("[item] NU INVEST CORRETORA DE VALORES S.A.", tela);
            Assert.Contains("[item] XP INVESTIMENTOS CCTVM S/A", tela);

            // Leaving Meus Dados and returning shows the switch still on, so the setting is stored
            // and not only displayed.
            telefone.Fazer("toggle 15", "answer OK", "menu", "tap Meus Investimentos", "menu", "tap Meus Dados");
            Assert.Contains("[chave] ligada", telefone.Tela);
        }

        [Fact]
        public void Alterar_a_senha_logado()
        {
            SemMudarASenha("52998224725", () =>
            {
                var telefone = new Telefone(ambiente);
                telefone.Entrar();
                telefone.Fazer("menu", "tap Meus Dados", "tap Alterar Senha", "tap Conheça as regras para a senha");
                Assert.Contains("A senha deve ter no mínimo 8 caracteres", telefone.Tela);

                // Controls 3, 5 and 7 take the current password, then the new one twice.
                telefone.Fazer("answer OK", "type 3 Tesouro2024", "type 5 Tesouro2025", "type 7 Tesouro2025", "tap Salvar");
                Assert.Contains("Senha alterada com sucesso!", telefone.Tela);
                telefone.Fazer("answer OK");
                lock (ambiente.Backend.Trava)
                    Assert.Equal("Tesouro2025", ambiente.Backend.Investidor("52998224725").Senha);
            });
        }

        // The rules the login jobs rest on.

        [Fact]
        public async Task Login_responde_3_com_a_senha_expirada_e_2_com_o_usuario_bloqueado()
        {
            var app = ambiente.NovoApp();
            // Registering and activating the device first lets LoginAsync reach the password
            // check.
            await app.RegistroAparelho.RegistrarAparelhoAsync("39053344705", "Joao2025x");
            await app.RegistroAparelho.AtivarAparelhoAsync("39053344705", "Joao2025x", await ambiente.CodigoAtivacaoAsync(app, "39053344705"));

            // Status "3" comes back for the expired password, and "2" for the other investor, whom
            // the test name calls blocked.
            Assert.Equal("3", (await app.Autenticacao.LoginAsync("39053344705", "Joao2025x")).StatusLogin);
            Assert.Equal("2", (await app.Autenticacao.LoginAsync("71460238001", "Ana12345")).StatusLogin);
        }

        [Fact]
        public async Task Sair_revoga_o_token_e_limpa_a_sessao()
        {
            var app = ambiente.NovoApp();
            await ambiente.EntrarAsync(app, "52998224725", "Tesouro2024");
            // Keeps the token so the check after logout can look for it on the server side.
            var token = app.DadosSessao.ObterTokenAutenticacaoCorrente();

            await app.Autenticacao.LogoutAsync();

            Assert.False(app.DadosSessao.IsLogado());
            Assert.Null(app.DadosSessao.ObterTokenAutenticacaoCorrente());
            // Logout must also drop the token from the back end's Tokens, not only clear the
            // session.
            lock (ambiente.Backend.Trava)
                Assert.False(ambiente.Backend.Tokens.ContainsKey(token));
        }

        [Fact]
        public async Task Senha_nova_fora_da_regra_e_recusada_com_a_mensagem_do_servidor()
        {
            var app = ambiente.NovoApp();
            await ambiente.EntrarAsync(app, "52998224725", "Tesouro2024");

            // "curta" has five characters, below the server's minimum.
            var resposta = await app.ServicoB3.AlterarSenhaUsuarioAsync("52998224725", "Tesouro2024", "curta");

            // The refusal comes with a nonzero code and the server's message. The stored password
            // stays unchanged.
            Assert.NotEqual("0", resposta.BizSts.CodigoRetorno);
            Assert.Contains("ao menos 8 caracteres", resposta.BizSts.DescricaoErro);
            lock (ambiente.Backend.Trava)
                Assert.Equal("Tesouro2024", ambiente.Backend.Investidor("52998224725").Senha);
        }
    }
}
