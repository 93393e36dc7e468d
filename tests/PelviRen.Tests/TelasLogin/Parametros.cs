using Prism.Navigation;

namespace PelviRen.Tests.TelasLogin
{
    static class Parametros
    {
        // Parameters as the navigation service hands them over, with their navigation mode.
        public static NavigationParameters Com(NavigationMode modo, params (string Chave, object Valor)[] valores)
        {
            var parametros = new NavigationParameters();
            ((INavigationParametersInternal)parametros).Add("__NavigationMode", modo);
            foreach (var (chave, valor) in valores) parametros.Add(chave, valor);
            return parametros;
        }
    }
}
