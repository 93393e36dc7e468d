using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using PelviRen.Constantes;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Seguranca;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Envio HTTP comum às conexões: um HttpClient com pinagem da chave pública do back end, a
    /// autorização de cada chamada, a medição do tempo e a verificação de manutenção. Falhas de
    /// envio chegam às subclasses como exceções; o tratamento da resposta é delas.
    /// </summary>
    public abstract class ConexaoHttpBase : IDisposable
    {
        private readonly JsonSerializer _jsonSerializer;

        private readonly HttpClient _httpClient;

        protected IDadosSessao DadosSessao { get; }

        protected ITelemetria Telemetria { get; }

        protected ConexaoHttpBase(IDadosSessao dadosSessao, ITelemetria telemetria)
        {
            DadosSessao = dadosSessao;
            Telemetria = telemetria;
            // Used only to read the OAuth token response; request bodies and other responses go
            // through JsonConvert with its default settings.
            _jsonSerializer = new JsonSerializer();
            _jsonSerializer.Converters.Add(new StringEnumConverter());
            _jsonSerializer.Converters.Add(new TesouroDateTimeConverter());
            _jsonSerializer.ContractResolver = new CamelCasePropertyNamesContractResolver();
            _jsonSerializer.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
            _jsonSerializer.NullValueHandling = NullValueHandling.Ignore;

            // Certificate pinning: the connection is accepted only when the server certificate's
            // public key, compared case-insensitively, is one of the configured backend keys. The
            // chain errors are not consulted, so a pinned key passes even if the chain fails
            // validation.
            var httpClientHandler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
                {
                    // No certificate means nothing to pin against, so the connection is refused.
                    if (cert == null)
                    {
                        return false;
                    }
                    string certPublicKeyString = cert.GetPublicKeyString();
                    string chavePublicaUpder = certPublicKeyString.ToUpper();

                    //lista com as chaves publicas utilizadas
                    var listaChaves = AppSettings.ObtemChavesPublicasBackend().Select(k => k.ToUpper()).ToList();
                    return listaChaves.Contains(chavePublicaUpder);
                },
                AutomaticDecompression = DecompressionMethods.GZip
            };

            _httpClient = new HttpClient(httpClientHandler);
            // 25 seconds per request; hitting it surfaces as TaskCanceledException, which the
            // subclasses report as a client timeout.
            _httpClient.Timeout = TimeSpan.FromSeconds(AppSettings.TIMEOUT_SEGUNDOS_CONEXAO_HTTP);
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Device.RuntimePlatform throws before Xamarin.Forms.Forms.Init(); in that case the
            // client is built without the ApplicationId header and never gets one later.
            try
            {
                //Verifica a plataforma do sistema operacional
                if (Device.RuntimePlatform == Device.Android)
                {
                    _httpClient.DefaultRequestHeaders.Add("ApplicationId", "Aplicativo_Android");
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    _httpClient.DefaultRequestHeaders.Add("ApplicationId", "Aplicativo_iOS");
                }
                else
                {
                    _httpClient.DefaultRequestHeaders.Add("ApplicationId", "Aplicativo_Outros");
                }
            }
            catch (InvalidOperationException ex) when (ex.Message.IndexOf("Xamarin.Forms.Forms.Init()", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                //ignora a exceção quando o Xamarin.Forms ainda não foi inicializado
            }
        }

        /// <summary>
        /// GET da uri com até <paramref name="retentativas"/> tentativas (no mínimo uma). Só uma
        /// falha de envio (exceção) é repetida; qualquer resposta, de qualquer status, é devolvida.
        /// </summary>
        protected async Task<HttpResponseMessage> SendAsync(string uri, int retentativas)
        {
            for (int tentativa = 1; ; tentativa++)
            {
                try
                {
                    return await SendAsync(new HttpRequestMessage(HttpMethod.Get, uri));
                }
                catch (HttpRequestException) when (tentativa < retentativas && UtilConexao.ConexaoInternetAtiva())
                {
                }
                catch (TaskCanceledException) when (tentativa < retentativas)
                {
                }
            }
        }

        /// <summary>
        /// Envia a requisição com a autorização da sua uri. Sem conexão de dados nada é enviado e a
        /// falha traz o texto "Sem conexão de dados ativa."; falha na pinagem vira
        /// VersaoDesatualizadaException. O tempo de cada envio vai para a telemetria.
        /// </summary>
        protected async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            AdicionarCabecalhoGovBr();

            // Without connectivity the request is not sent and is not timed.
            if (!UtilConexao.ConexaoInternetAtiva())
            {
                throw new HttpRequestException("Sem conexão de dados ativa.");
            }

            var uri = request.RequestUri.ToString();

            // Must run before sending because it replaces the shared Authorization header for
            // this URI; with overlapping calls one request may go out with another's token.
            await SetarAutorizacaoAsync(uri);

            var swTempoChamadaB3 = Stopwatch.StartNew();
            try
            {
                return await _httpClient.SendAsync(request).ConfigureAwait(false);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            finally
            {
                swTempoChamadaB3.Stop();
                Telemetria.VerificarLogarTempoChamadaApi(uri, request.Method.Method, swTempoChamadaB3.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Corpo JSON com as configurações dadas (null: padrões do JsonConvert), tipo
        /// application/json.
        /// </summary>
        protected HttpContent PrepareStringContent(object source, JsonSerializerSettings settings)
        {
            var content = new StringContent(JsonConvert.SerializeObject(source, settings));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return content;
        }

        /// <summary>
        /// Método generico utilizado para todas as chamadas http dos serviços de autorização de acesso
        /// Swagger e a autorização de uso das APIS
        /// </summary>
        public virtual Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization)
        {
            return EnviarFormularioAsync(uri, dictParametros, authorization);
        }

        private async Task<HttpResponseMessage> EnviarFormularioAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization)
        {
            AdicionarCabecalhoGovBr();

            var swTempoChamadaB3 = new Stopwatch();
            try
            {
                // Cleared first so a bearer token left from a previous call is not sent to the
                // token or revoke endpoint.
                _httpClient.DefaultRequestHeaders.Authorization = null;
                if (authorization != null)
                {
                    _httpClient.DefaultRequestHeaders.Authorization = authorization;
                }

                var content = new FormUrlEncodedContent(dictParametros);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                swTempoChamadaB3.Start();
                return await _httpClient.PostAsync(uri, content);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            finally
            {
                swTempoChamadaB3.Stop();
                // The telemetry name is "token" when the URI contains "token", otherwise "revoke";
                // client_credentials grants get " / api publica" appended.
                var apiNome = uri.Contains("token") ? "token" : "revoke";
                apiNome += dictParametros.ContainsValue("client_credentials") ? " / api publica" : string.Empty;
                Telemetria.VerificarLogarTempoChamadaApi(uri, "POST", swTempoChamadaB3.ElapsedMilliseconds, apiNome);
            }
        }

        /// <summary>
        /// The Id header goes on the shared default headers and is never removed, so once added it
        /// remains for all later calls even if the login type changes.
        /// </summary>
        private void AdicionarCabecalhoGovBr()
        {
            if (!_httpClient.DefaultRequestHeaders.Contains(Headers.GovBrHeaderName) && DadosSessao.ObterUltimaFormaDeLogin() == Headers.GovBrHeaderValue)
            {
                _httpClient.DefaultRequestHeaders.Add(Headers.GovBrHeaderName, Headers.GovBrHeaderValue);
            }
        }

        /// <summary>
        /// Seta a autorização na chamada da API
        /// </summary> 
        private async Task SetarAutorizacaoAsync(string uri)
        {
            _httpClient.DefaultRequestHeaders.Authorization = null;

            //APIS de registro usuario e geracao do token de autenticacao usuario, segue fluxo normal
            if (IsApiRegistro(uri))
            {
                return;
            }

            //apis destinadas aos usuarios que não estão logados e não se registraram
            if (!DadosSessao.IsLogado())
            {
                // A new public token is requested on every public call while logged out, adding
                // one token round trip to each of them.
                if (IsApiPublica(uri))
                {
                    string tokenApiPublica = await ObtemTokenApiPublicaAsync();
                    DadosSessao.SalvarTokenAutenticacaoCorrente(tokenApiPublica);
                }
                else
                {
                    // Clearing the stored token stops a stale public token from being sent to a
                    // non-public API.
                    DadosSessao.SalvarTokenAutenticacaoCorrente(string.Empty);
                }
            }

            if (!string.IsNullOrEmpty(DadosSessao.ObterTokenAutenticacaoCorrente()))
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", DadosSessao.ObterTokenAutenticacaoCorrente());
            }
        }

        /// <summary>
        /// Matched by substring, so any URI containing a listed fragment counts, wherever it
        /// appears.
        /// </summary>
        private bool IsApiRegistro(string uri)
        {
            foreach (var apiRegistro in AppSettings.LISTA_APIS_REGISTRO)
            {
                if (uri.Contains(apiRegistro))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsApiPublica(string uri)
        {
            foreach (var apisPublicas in AppSettings.LISTA_APIS_PUBLICAS)
            {
                if (uri.Contains(apisPublicas))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///Solicita o tokenOauth para a chamada da API pública passando o clientId e clientSecret
        /// </summary> 
        private async Task<string> ObtemTokenApiPublicaAsync()
        {
            // OAuth client-credentials grant; the result is used as the bearer token for public
            // APIs.
            var parameters = new Dictionary<string, string>
            {
                { "grant_type", "client_credentials" },
                { "client_id", AppSettings.ObtemCID() },
                { "client_secret", AppSettings.ObtemCS() }
            };

            // Passing null leaves the token request without an Authorization header. The form is sent
            // past the subclasses' override, so a failure to send reaches the caller as it happened.
            HttpResponseMessage response = await EnviarFormularioAsync(AppSettings.ENDPOINT_Oauth_Token, parameters, null);
            if (response.IsSuccessStatusCode)
            {
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                using (StreamReader streamReader = new StreamReader(stream))
                using (JsonTextReader jsonTextReader = new JsonTextReader(streamReader))
                {
                    OauthTokenResponse tokenResponse = _jsonSerializer.Deserialize<OauthTokenResponse>(jsonTextReader);
                    return tokenResponse.TokenOauth;
                }
            }
            else
            {
                // Every failure throws; in SetarAutorizacaoAsync this lands in the caller's
                // generic catch, so the original request returns default with this message.
                if (response.StatusCode == HttpStatusCode.Unauthorized) //401 - aguarda mensagem CLIENT ID INVALIDO
                {
                    string conteudo = await response.Content.ReadAsStringAsync();
                    // Compared upper-cased here, while the 401 handling of the subclasses compares
                    // the exact text.
                    if (conteudo.ToUpper().Equals("CLIENT ID INVALIDO"))
                    {
                        throw new Exception("CLIENT ID INVALIDO");
                    }
                    else
                    {
                        throw new Exception("Erro em ObtemTokenApiPublicaAsync(). response.StatusCode == " + ((int)response.StatusCode));
                    }
                }
                else
                {
                    throw new Exception("Erro em ObtemTokenApiPublicaAsync(). response.StatusCode == " + ((int)response.StatusCode));
                }
            }
        }

        /// <summary>
        /// Verifica se o sistema está indisponivel para manutenção
        /// </summary> 
        protected async Task VerificarSeSistemaEstaEmManutencao(HttpResponseMessage response)
        {
            // The whole body is read into a string here and read again afterwards; this works only
            // if the content is buffered and can be read more than once.
            HttpContent content = response?.Content;
            if (content == null)
            {
                return;
            }
            var textoConteudo = await content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(textoConteudo))
            {
                return;
            }

            // The body is HTML-decoded first so an accented word written as an entity in an HTML
            // page still matches.
            var conteudoDecodificado = HttpUtility.HtmlDecode(textoConteudo);
            if (conteudoDecodificado.IndexOf("sistema indisponível", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                //Envia um evento no Appcenter manualmente, pois como é exceção, a tela de manutenção fica aberta
                //e a pilha de navegação encerra.
                if (Telemetria != null)
                {
                    var listPropriedades = new Dictionary<string, string>();
                    if (response.RequestMessage?.RequestUri != null)
                    {
                        listPropriedades.Add("Uri", response.RequestMessage.RequestUri.ToString());
                    }

                    Telemetria.LogarInfo("O backend do DrataDex está indisponível.", listPropriedades);
                }
                // Thrown instead of being recorded; the subclasses' generic catch turns it into the
                // failure of the call.
                throw new SistemaEmManutencaoException();
            }
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
