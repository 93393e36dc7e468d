// Stand-in for Xamarin.Essentials WebAuthenticator and WebAuthenticatorResult, for the gov.br sign-in
// (the Android head's AutenticadorGovBr receives the callback on a phone). Here the "browser" is an
// HttpClient that does not follow redirects itself: it GETs the sign-in address and follows each
// Location header until one points at the callback's scheme and host; that address's query (and
// fragment) parameters are the result. A page that does not redirect ends the sign-in as cancelled.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class WebAuthenticator
    {
        private const int MaximoRedirecionamentos = 20;

        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            using (var cliente = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var endereco = url;
                for (int i = 0; i < MaximoRedirecionamentos; i++)
                {
                    Console.WriteLine($"[Navegador] abre {endereco}");
                    Uri destino;
                    using (var resposta = await cliente.GetAsync(endereco).ConfigureAwait(false))
                    {
                        destino = resposta.Headers.Location;
                    }

                    if (destino == null)
                    {
                        break;
                    }

                    endereco = destino.IsAbsoluteUri ? destino : new Uri(endereco, destino);
                    if (string.Equals(endereco.Scheme, callbackUrl.Scheme, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(endereco.Host, callbackUrl.Host, StringComparison.OrdinalIgnoreCase))
                    {
                        return new WebAuthenticatorResult(endereco);
                    }
                }
            }

            throw new TaskCanceledException("A autenticação não voltou ao endereço de retorno.");
        }
    }

    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(Uri uri)
        {
            LeParametros(uri.Query);
            LeParametros(uri.Fragment);
        }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Get("access_token");

        public string IdToken => Get("id_token");

        public string Get(string key) => Properties.TryGetValue(key, out var valor) ? valor : null;

        private void LeParametros(string parte)
        {
            foreach (var par in parte.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var partes = par.Split(new[] { '=' }, 2);
                Properties[WebUtility.UrlDecode(partes[0])] = partes.Length > 1 ? WebUtility.UrlDecode(partes[1]) : string.Empty;
            }
        }
    }
}
