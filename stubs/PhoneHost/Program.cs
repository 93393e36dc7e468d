// Stand-in for the phone: hosts the app on a text screen (see README-start.md).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using PhoneHost;
using Xamarin.Forms;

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
// PelviRen.App found by name, so this host builds whether or not the app's App class compiles yet.
Console.WriteLine(Aparelho.Ligar(() =>
{
    var tipoApp = Type.GetType("PelviRen.App, PelviRen");
    if (tipoApp == null)
    {
        Console.WriteLine("PelviRen.App ainda não compila no projeto 001_PelviRen: não há app para iniciar.");
        Environment.Exit(1);
    }
    try
    {
        return (Application)Activator.CreateInstance(tipoApp, new object[] { new InicializadorAparelho() });
    }
    catch (TargetInvocationException ex)
    {
        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
        throw;
    }
}));
Aparelho.Rodar(Console.In, Console.Out, Console.IsInputRedirected);
