// Stand-in for the phone itself: switches on the platform, starts the app and runs the typed commands,
// showing the screen after each one once the app has settled.
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Aparelho
    {
        /// <summary>
        /// Starts Xamarin.Forms and the app made by <paramref name="criarApp"/> on the UI thread, as
        /// the phone's activity does (LoadApplication, then OnStart); returns the first screen.
        /// </summary>
        public static string Ligar(Func<Application> criarApp)
        {
            Plataforma.Iniciar();
            Plataforma.Laco.Executar(() =>
            {
                Plataforma.Dialogos.Clear();
                Comandos.Avisos.Clear();
                var app = criarApp();
                app.SendStart();
            });
            return Tela_();
        }

        /// <summary>
        /// Runs one command and returns what the phone shows afterwards (messages, then the screen),
        /// or null for quit.
        /// </summary>
        public static string Executar(string comando)
        {
            var mensagem = Plataforma.Laco.Executar(() => Comandos.Executar(comando));
            if (mensagem == null)
                return null;
            var tela = Tela_();
            return string.IsNullOrEmpty(mensagem) ? tela : mensagem + Environment.NewLine + tela;
        }

        /// <summary>
        /// Waits until the app is idle and describes the screen, after the messages left meanwhile.
        /// </summary>
        static string Tela_()
        {
            Plataforma.Laco.EsperarOcioso(Plataforma.Acompanhar);
            return Plataforma.Laco.Executar(() =>
            {
                var avisos = string.Concat(Comandos.Avisos.Select(a => a + Environment.NewLine));
                Comandos.Avisos.Clear();
                try
                {
                    return avisos + Tela.Descrever();
                }
                catch (Exception ex)
                {
                    return avisos + "[erro ao descrever a tela] " + ex;
                }
            });
        }

        /// <summary>
        /// Reads commands one a line until quit or the end of the input; with <paramref name="eco"/>
        /// (piped input) each command is repeated before its screen.
        /// </summary>
        public static void Rodar(TextReader entrada, TextWriter saida, bool eco = true)
        {
            string linha;
            while ((linha = entrada.ReadLine()) != null)
            {
                if (linha.Trim().Length == 0)
                    continue;
                if (eco)
                    saida.WriteLine("> " + linha.Trim());
                var resultado = Executar(linha);
                if (resultado == null)
                    break;
                saida.WriteLine(resultado);
            }
            Plataforma.Laco.Executar(() => Application.Current?.SendSleep());
        }
    }
}
