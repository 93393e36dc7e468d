using Xunit;

namespace PelviRen.Tests.Jobs
{
    // L1-L8: logging in and the investor's own data, typed at the phone's screens.
    [Collection("Ambiente")]
    public class LoginTests
    {
        readonly AmbienteFixture ambiente;

        public LoginTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        /// <summary>Logs in, then logs out from the side menu: the app knows this device and the last CPF.</summary>
        Telefone EntrarESair()
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            telefone.Fazer("menu", "tap Sair", "answer Sim");
            return telefone;
        }

        [Fact]
        public void L1_entrar_com_cpf_e_senha()
        {
            var telefone = new Telefone(ambiente);
            // A CPF with wrong check digits is refused by the page: Continuar stays there.
            Assert.Contains("== LoginPage ==", telefone.Fazer("tap Entrar com CPF", "type 3 52998224726", "tap Continuar"));

            telefone.Fazer("back");
            Assert.Contains("== Meus Investimentos ==", telefone.Entrar());
            Assert.Contains("Olá, Maria!", telefone.Fazer("menu"));

            telefone.Fazer("tap Sair", "answer Sim", "tap Entrar com CPF", "tap Continuar", "type Senha errada", "tap Continuar");
            Assert.Contains("Usuário e/ou senha inválidos", telefone.Tela);
        }

        [Fact]
        public void L2_primeiro_login_no_aparelho_ativa_com_o_codigo_enviado()
        {
            var telefone = new Telefone(ambiente);
            telefone.Fazer("tap Entrar com CPF", "type 3 52998224725", "tap Continuar", "type Senha Tesouro2024", "tap Continuar");
            Assert.Contains("recebido no email maria.souza@exemplo.com.br", telefone.Tela);

            telefone.Fazer("type 3 000000", "tap Ativar Aparelho");
            Assert.Contains("** alerta", telefone.Tela);
            Assert.DoesNotContain("sucesso", telefone.Tela);

            // The button takes one tap a second (TDCommand): a person types the code again meanwhile.
            System.Threading.Thread.Sleep(1000);
            telefone.Fazer("answer OK", "type 3 " + telefone.CodigoAtivacao("52998224725"), "tap Ativar Aparelho");
            Assert.Contains("Aparelho ativado com sucesso!", telefone.Tela);
            Assert.Contains("== Meus Investimentos ==", telefone.Fazer("answer OK"));
        }

        [Fact]
        public void L3_entrar_com_biometria_ligada_em_meus_dados()
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            telefone.Fazer("menu", "tap Meus Dados", "toggle 15");
            Assert.Contains("leitor de digital na próxima vez", telefone.Tela);
            telefone.Fazer("answer OK", "menu", "tap Sair", "answer Sim");

            telefone.Fazer("finger fail", "tap Entrar com CPF");
            Assert.Contains("== InicioNaoLogadoComTransicaoPage ==", telefone.Tela);

            telefone.Fazer("finger ok", "tap Entrar com CPF");
            Assert.Contains("== Meus Investimentos ==", telefone.Tela);
        }
    }
}
