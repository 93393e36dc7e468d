using Xunit;
namespace PelviRen.Tests.Jobs
{
    [Collection("Ambiente")]
    public class Explorar
    {
        readonly AmbienteFixture ambiente;
        public Explorar(AmbienteFixture ambiente) => this.ambiente = ambiente;
        void Rodar(string titulo, params string[] cmds)
        {
            System.IO.File.AppendAllText("/tmp/telas.log", "######## " + titulo + "\n");
            try { var t = new Telefone(ambiente); foreach (var c in cmds) { if (c == "ENTRAR") t.Entrar(); else if (c == "ENTRARJ") t.Entrar("39053344705", "Joao2025x"); else t.Fazer(c); } }
            catch (System.Exception ex) { System.IO.File.AppendAllText("/tmp/telas.log", "EXC " + ex + "\n"); }
        }
        [Fact] public void X5() { Rodar("L5", "tap Entrar com CPF", "type 3 52998224725", "tap Continuar", "tap Esqueci minha senha/Primeiro acesso", "type 5 12/04/1985", "tap Solicitar"); }
        [Fact] public void X6() { Rodar("L6", "ENTRARJ", "answer OK", "type 3 30/11/1972", "type 6 Joao2025x", "type 8 Joao2026y", "type 10 Joao2026y", "tap Salvar", "answer OK"); }
        [Fact] public void XI2() { Rodar("I2", "tap Tutorial", "tap Avançar", "tap Avançar", "tap Avançar", "tap Avançar", "tap Iniciar cadastro"); }
    }
}
