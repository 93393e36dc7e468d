using Xunit;

namespace PelviRen.Tests.Jobs
{
    // I2, I3: not registered yet, the registration tutorial, About and Contact.
    [Collection("Ambiente")]
    public class InformacoesTests
    {
        readonly AmbienteFixture ambiente;

        public InformacoesTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        [Fact]
        public void I2_ainda_nao_sou_cadastrado_e_o_tutorial_ate_o_govbr()
        {
            var telefone = new Telefone(ambiente);
            Assert.Contains("[botão] Escolha aqui", telefone.Fazer("tap Entrar com CPF", "tap Saiba como investir!"));

            telefone = new Telefone(ambiente);
            Assert.Contains("Login no gov.br", telefone.Fazer("tap Tutorial"));
            Assert.Contains("Perguntas de segurança", telefone.Fazer("tap Avançar"));
            Assert.Contains("Suas informações", telefone.Fazer("tap Avançar"));
            Assert.Contains("Escolha de corretora", telefone.Fazer("tap Avançar"));
            Assert.Contains("Tutorial concluído!", telefone.Fazer("tap Avançar"));
            Assert.Contains("== GovBrPage ==", telefone.Fazer("tap Iniciar cadastro"));
            Assert.Contains("== HelpGovBrPage ==", telefone.Fazer("tap Por que preciso fazer isso?"));
            Assert.Contains("== LiConcordoTermoPage ==", telefone.Fazer("back", "tap 4"));
        }

        [Fact]
        public void I3_sobre_mostra_a_versao_e_limpa_o_cache()
        {
            var telefone = new Telefone(ambiente);
            Assert.Contains("Versão 1.0.0", telefone.Fazer("tap Sobre"));
            Assert.Contains("Dados armazenados no aparelho foram removidos.", telefone.Fazer("tap Indique para um amigo", "tap Limpar Dados em Cache"));
            telefone.Fazer("answer OK");
        }
    }
}
