using System;
using System.Linq;
using PhoneHost;
using Xunit;

namespace PelviRen.Tests
{
    // The app as stubs/PhoneHost starts it (App with the phone's initializer, on the phone's UI
    // thread, against the back end of AmbienteFixture), driven by the commands a person types.
    public class Telefone
    {
        readonly AmbienteFixture ambiente;

        public string Tela { get; private set; }

        /// <summary>A freshly installed app, switched on: its first screen is in Tela.</summary>
        public Telefone(AmbienteFixture ambiente)
        {
            this.ambiente = ambiente;
            ambiente.NovaPastaDados();
            Tela = Aparelho.Ligar(() => new App(new InicializadorAparelho()));
        }

        /// <summary>Runs one command (tap, type, pick, toggle, answer, back, menu, finger) and returns the screen.</summary>
        public string Fazer(string comando)
        {
            Tela = Aparelho.Executar(comando);
            return Tela;
        }

        /// <summary>Runs the commands in turn; returns the last screen.</summary>
        public string Fazer(params string[] comandos)
        {
            foreach (var comando in comandos)
                Fazer(comando);
            return Tela;
        }

        /// <summary>The code the back end "mailed" to activate this device for the CPF.</summary>
        public string CodigoAtivacao(string cpf)
        {
            lock (ambiente.Backend.Trava)
                return ambiente.Backend.Ativacoes.Values.Last(a => a.Cpf == cpf).Codigo;
        }

        /// <summary>
        /// Logs in from the landing page with CPF and password, activating this new device with the
        /// mailed code on the way; returns the screen after the login.
        /// </summary>
        public string Entrar(string cpf = "52998224725", string senha = "Tesouro2024")
        {
            Fazer("tap Entrar com CPF", "type 3 " + cpf, "tap Continuar", "type Senha " + senha, "tap Continuar");
            if (Tela.Contains("AtivacaoAparelhoPage"))
                Fazer("type 3 " + CodigoAtivacao(cpf), "tap Ativar Aparelho", "answer OK");
            return Tela;
        }
    }
}
