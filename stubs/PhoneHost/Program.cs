// Stand-in for the phone: hosts the app on a text screen (see README.md).
using System;
using PhoneHost;

Plataforma.Iniciar();
// The back end: the one named by PELVIREN_SERVIDOR, else stubs/Backend started here.
var servidor = Environment.GetEnvironmentVariable("PELVIREN_SERVIDOR");
if (string.IsNullOrEmpty(servidor))
{
    servidor = Servidor.Iniciar();
    Environment.SetEnvironmentVariable("PELVIREN_SERVIDOR", servidor);
}
Console.WriteLine("PhoneHost: servidor " + servidor + "; " + Comandos.Ajuda);

Plataforma.Laco.Executar(InicializadorAparelho.RegistrarDependencias);
Console.WriteLine(Aparelho.Ligar(() => new PelviRen.App(new InicializadorAparelho())));
Aparelho.Rodar(Console.In, Console.Out, Console.IsInputRedirected);
