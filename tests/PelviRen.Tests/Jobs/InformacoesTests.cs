/*
 * Drives the app as a user would, through Telefone over the shared AmbienteFixture. Fazer runs its
 * commands in order and returns the screen text the assertions search, and Tela holds the current
 * screen. Each flow builds a new Telefone to start from the entry page again.
 */
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Learn about the bonds, not registered yet, the registration tutorial, About and Contact.
    [Collection("Ambiente")]
    public class InformacoesTests
    {
        /// <summary>
        /// Supplied by xUnit for the "Ambiente" collection and shared by every test in it.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public InformacoesTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        [Fact]
        public void Conheca_o_tesouro_por_que_e_como_investir()
        {
            var telefone = new Telefone(ambiente);
            Assert.Contains("[botão] Como Investir?", telefone.Fazer("tap Tutorial", "tap Conheça o Tesouro"));
            Assert.Contains("imgComodidade.jpg", telefone.Fazer("tap Por que Investir?"));
            Assert.Contains("Pronto! Você já é um investidor", telefone.Fazer("back", "tap Como Investir?"));
            Assert.Contains("== Simulador ==", telefone.Fazer("tap Descubra"));
        }

        [Fact]
        public void Ainda_nao_sou_cadastrado_e_o_tutorial_ate_o_govbr()
        {
            var telefone = new Telefone(ambiente);
            Assert.Contains("[botão] Escolha aqui", telefone.Fazer("tap Entrar com CPF", "tap Saiba como investir!"));

            // A new Telefone starts again from the entry page, as InicioTests checks.
            telefone = new Telefone(ambiente);
            Assert.Contains("Login no gov.br", telefone.Fazer("tap Tutorial", "tap Ver tutorial de cadastro"));
            Assert.Contains("Perguntas de segurança", telefone.Fazer("tap Avançar"));
            Assert.Contains("Suas informações", telefone.Fazer("tap Avançar"));
            Assert.Contains("Escolha de corretora", telefone.Fazer("tap Avançar"));
            Assert.Contains("Tutorial concluído!", telefone.Fazer("tap Avançar"));
            Assert.Contains("== GovBrPage ==", telefone.Fazer("tap Iniciar cadastro"));
            Assert.Contains("== HelpGovBrPage ==", telefone.Fazer("tap Por que preciso fazer isso?"));
            Assert.Contains("== LiConcordoTermoPage ==", telefone.Fazer("back", "tap 4"));

            telefone = new Telefone(ambiente);
            // Skipping the tutorial lands directly on its last step.
            Assert.Contains("Tutorial concluído!", telefone.Fazer("tap Tutorial", "tap Pular tutorial"));
        }

        [Fact]
        public void Sobre_mostra_a_versao_e_limpa_o_cache()
        {
            var telefone = new Telefone(ambiente);
            Assert.Contains("Versão 1.0.0", telefone.Fazer("tap Sobre"));
            Assert.Contains("Dados armazenados no aparelho foram removidos.", telefone.Fazer("tap Indique para um amigo", "tap Limpar Dados em Cache"));
            // Dismisses the confirmation dialog the clear left open.
            telefone.Fazer("answer OK");
        }
    }
}
