using PhoneHost;
using Xunit;

namespace PelviRen.Tests.Simulador
{
    /// <summary>
    /// The simulator run on the phone stand-in against stubs/Backend, typed as a user would.
    /// </summary>
    [Collection("Ambiente")]
    public class SimuladorJornadaTests
    {
        public SimuladorJornadaTests(AmbienteFixture ambiente)
        {
            ambiente.NovaPastaDados();
        }

        [Fact]
        public void Simulacao_de_um_investimento_mostra_o_resultado_e_vai_por_email()
        {
            Aparelho.Ligar(() => new App(new InicializadorAparelho()));
            Aparelho.Executar("menu");
            Aparelho.Executar("tap Simulador");
            Aparelho.Executar("tap Já escolhi meu título");
            Aparelho.Executar("tap Simular");
            Aparelho.Executar("tap Quanto quero investir hoje");
            Aparelho.Executar("type R$0,00 100000");

            var resultado = Aparelho.Executar("tap Simular");
            Assert.Contains("Valor inicial investido", resultado);
            Assert.Contains("R$ 1.000,00", resultado);
            Assert.Contains("Valor líquido de resgate", resultado);

            Aparelho.Executar("tap Enviar por e-mail");
            Aparelho.Executar("type E-mail investidor@exemplo.com");
            Assert.Contains("Email enviado com sucesso!", Aparelho.Executar("tap Enviar"));
        }
    }
}
