using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Interfaces;
using PelviRen.Seguranca;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Faz a conexão http
    /// </summary>
    public class ConexaoHttp : IConexaoHttp, IDisposable
    {
        /// <summary>
        /// One instance holds per-call state (success flag, error message, exception) that callers
        /// read right after a call, so calls on the same instance must not overlap.
        /// </summary>
        private readonly IDadosSessao _dadosSessao;
        private readonly ITelemetria _telemetria;
        private readonly JsonSerializer _jsonSerializer;

        private readonly HttpClient _httpClient;

        /// <summary>
        /// Reset to false at the start of every call and set to true only by TrataResponseOKAsync.
        /// </summary>
        private bool IndicadorHTTPSucesso { get; set; }
        private string MensagemErroChamadaHTTP { get; set; }

        private Exception ExcecaoChamadaHTTP { get; set; }

        public ConexaoHttp(IDadosSessao dadosSessao, ITelemetria telemetria)
        {
            _dadosSessao = dadosSessao;
            _telemetria = telemetria;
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
            // 25 seconds per request; hitting it surfaces as TaskCanceledException, reported as a
            // client timeout by TrataExcecaoChamadaHTTP.
            _httpClient.Timeout = new TimeSpan(0, 0, 25);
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
        /// These three read the state of the most recent call only; the next call overwrites them.
        /// </summary>
        public bool SucessoChamadaHTTP()
        {
            return IndicadorHTTPSucesso;
        }

        public string ObtemMensagemErroChamadaHTTP()
        {
            return MensagemErroChamadaHTTP;
        }

        public Exception ObtemExcecaoChamadaHTTP()
        {
            return ExcecaoChamadaHTTP;
        }

        public async Task<T> GetAsync<T>(string uri)
        {
            var swTempoChamadaB3 = new Stopwatch();
            try
            {

                // The Id header goes on the shared default headers and is never removed, so once
                // added it remains for all later calls even if the login type changes.
                if (!_httpClient.DefaultRequestHeaders.Contains("Id") && _dadosSessao.ObterUltimaFormaDeLogin() == "GOV")
                {
                    _httpClient.DefaultRequestHeaders.Add("Id", "GOV");
                }

                IndicadorHTTPSucesso = false;
                // Without connectivity the call returns default(T) with a message set, without
                // throwing and without being timed.
                if (!Utils.UtilConexao.ConexaoInternetAtiva())
                {
                    MensagemErroChamadaHTTP = "Sem conexão de dados ativa.";
                    return default(T);
                }
                MensagemErroChamadaHTTP = null;

                // Must run before sending because it replaces the shared Authorization header for
                // this URI; with overlapping calls one request may go out with another's token.
                await SetarAutorizacaoAsync(uri);


                swTempoChamadaB3.Start();
                var response = await _httpClient.GetAsync(uri).ConfigureAwait(false);

                return await ProcessaResponseAsync<T>(response);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                _telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return default;
            }
            finally
            {
                swTempoChamadaB3.Stop();
                // Logged on every path, including early returns, in which case the elapsed time is
                // 0.
                _telemetria.VerificarLogarTempoChamadaApi(uri, "GET", swTempoChamadaB3.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Faz um post async no endpoint da apiB3 expandido nessa classe
        /// </summary> 
        public async Task<T> PostAsync<T>(string uri, object objPost)
        {
            if (!_httpClient.DefaultRequestHeaders.Contains("Id") && _dadosSessao.ObterUltimaFormaDeLogin() == "GOV")
            {
                _httpClient.DefaultRequestHeaders.Add("Id", "GOV");
            }

            var swTempoChamadaB3 = new Stopwatch();
            try
            {
                IndicadorHTTPSucesso = false;

                if (!Utils.UtilConexao.ConexaoInternetAtiva())
                {
                    MensagemErroChamadaHTTP = "Sem conexão de dados ativa.";
                    return default;
                }
                MensagemErroChamadaHTTP = null;

                // Serialized with JsonConvert defaults, not with _jsonSerializer, so property
                // names and enums keep the .NET form unless the type says otherwise.
                var content = new StringContent(JsonConvert.SerializeObject(objPost));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                await SetarAutorizacaoAsync(uri);

                swTempoChamadaB3.Start();
                var response = await _httpClient.PostAsync(uri, content);

                return await ProcessaResponseAsync<T>(response);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                _telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return default;
            }
            finally
            {
                swTempoChamadaB3.Stop();
                _telemetria.VerificarLogarTempoChamadaApi(uri, "POST", swTempoChamadaB3.ElapsedMilliseconds);
            }
        }

        public async Task<T> PutAsync<T>(string uri, object objPut)
        {
            if (!_httpClient.DefaultRequestHeaders.Contains("Id") && _dadosSessao.ObterUltimaFormaDeLogin() == "GOV")
            {
                _httpClient.DefaultRequestHeaders.Add("Id", "GOV");
            }

            var swTempoChamadaB3 = new Stopwatch();
            try
            {
                IndicadorHTTPSucesso = false;

                if (!Utils.UtilConexao.ConexaoInternetAtiva())
                {
                    MensagemErroChamadaHTTP = "Sem conexão de dados ativa.";
                    return default;
                }
                MensagemErroChamadaHTTP = null;

                var content = new StringContent(JsonConvert.SerializeObject(objPut));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                await SetarAutorizacaoAsync(uri);

                swTempoChamadaB3.Start();
                var response = await _httpClient.PutAsync(uri, content);

                return await ProcessaResponseAsync<T>(response);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                _telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return default;
            }
            finally
            {
                swTempoChamadaB3.Stop();
                _telemetria.VerificarLogarTempoChamadaApi(uri, "PUT", swTempoChamadaB3.ElapsedMilliseconds);
            }
        }

        public async Task<T> DeleteAsync<T>(string uri)
        {
            if (!_httpClient.DefaultRequestHeaders.Contains("Id") && _dadosSessao.ObterUltimaFormaDeLogin() == "GOV")
            {
                _httpClient.DefaultRequestHeaders.Add("Id", "GOV");
            }

            var swTempoChamadaB3 = new Stopwatch();
            try
            {
                IndicadorHTTPSucesso = false;
                if (!Utils.UtilConexao.ConexaoInternetAtiva())
                {
                    MensagemErroChamadaHTTP = "Sem conexão de dados ativa.";
                    return default(T);
                }
                MensagemErroChamadaHTTP = null;

                await SetarAutorizacaoAsync(uri);

                swTempoChamadaB3.Start();
                var response = await _httpClient.DeleteAsync(uri);

                return await ProcessaResponseAsync<T>(response);
            }
            catch (HttpRequestException httpRequestEx) when (httpRequestEx.Message.IndexOf("SSL connection could not be established", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                _telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return default(T);
            }
            finally
            {
                swTempoChamadaB3.Stop();
                _telemetria.VerificarLogarTempoChamadaApi(uri, "DELETE", swTempoChamadaB3.ElapsedMilliseconds);
            }
        }


        /// <summary>
        /// Método generico utilizado para todas as chamadas http dos serviços de autorização de acesso
        /// Swagger e a autorização de uso das APIS
        /// </summary>
        public async Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization)
        {
            if (!_httpClient.DefaultRequestHeaders.Contains("Id") && _dadosSessao.ObterUltimaFormaDeLogin() == "GOV")
            {
                _httpClient.DefaultRequestHeaders.Add("Id", "GOV");
            }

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
                _telemetria.LogarErro("Não foi possível realizar a pinagem do certificado. Possivelmente a versão do aplicativo está desatualizada.", httpRequestEx);
                throw new VersaoDesatualizadaException("A sua versão do aplicativo está desatualizada. Por favor, verifique se há uma nova versão disponível em sua loja de aplicativos.");
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return null;
            }
            finally
            {
                swTempoChamadaB3.Stop();
                // The telemetry name is "token" when the URI contains "token", otherwise "revoke";
                // client_credentials grants get " / api publica" appended.
                var apiNome = uri.Contains("token") ? "token" : "revoke";
                apiNome += dictParametros.ContainsValue("client_credentials") ? " / api publica" : string.Empty;
                _telemetria.VerificarLogarTempoChamadaApi(uri, "POST", swTempoChamadaB3.ElapsedMilliseconds, apiNome);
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
            if (!_dadosSessao.IsLogado())
            {
                // A new public token is requested on every public call while logged out, adding
                // one token round trip to each of them.
                if (IsApiPublica(uri))
                {
                    string tokenApiPublica = await ObtemTokenApiPublicaAsync();
                    _dadosSessao.SalvarTokenAutenticacaoCorrente(tokenApiPublica);
                }
                else
                {
                    // Clearing the stored token stops a stale public token from being sent to a
                    // non-public API.
                    _dadosSessao.SalvarTokenAutenticacaoCorrente(string.Empty);
                }
            }

            if (!string.IsNullOrEmpty(_dadosSessao.ObterTokenAutenticacaoCorrente()))
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _dadosSessao.ObterTokenAutenticacaoCorrente());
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

            // Passing null leaves the token request without an Authorization header.
            HttpResponseMessage response = await PostFormUrlEncodedContentAsync(AppSettings.ENDPOINT_Oauth_Token, parameters, null);
            if (response != null && response.IsSuccessStatusCode)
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
                if (response == null)
                {
                    throw new Exception("Erro em ObtemTokenApiPublicaAsync() (response == null)  MensagemErroChamadaHTTP = " + MensagemErroChamadaHTTP);
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized) //401 - aguarda mensagem CLIENT ID INVALIDO
                {
                    string conteudo = await response.Content.ReadAsStringAsync();
                    // Compared upper-cased here, while TrataStatusCode401 compares the exact text.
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

        private void TrataExcecaoChamadaHTTP(Exception ex)
        {
            // The inner message is appended with no separator, so "TrustFailure" is found whether
            // it is in the outer or the inner exception.
            var erro = ex.Message + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);
            //Referencia do certificado: https://www.ssl.com/guide/pin-ssl-tls-certificate-for-mobile-devices-to-prevent-mitm/
            if (erro.Contains("TrustFailure"))
            {
                erro = "Servidor não reconhecido pelo aplicativo (pinagem com a chave definida falhou) \n                            AppSettings.CHAVE_PUBLICA_BACKEND usadas = " + string.Join(";", AppSettings.ObtemChavesPublicasBackend());
            }

            if (ex is TaskCanceledException)
            {
                // A timeout cancels without a requested token, which tells it apart from a cancel
                // asked for by a caller.
                if (!((TaskCanceledException)ex).CancellationToken.IsCancellationRequested)
                {
                    erro = "Timeout client expirou";
                }
            }

            IndicadorHTTPSucesso = false;
            MensagemErroChamadaHTTP = erro;
            ExcecaoChamadaHTTP = ex;
        }

        private async Task<T> ProcessaResponseAsync<T>(HttpResponseMessage response)
        {
            // Runs before the status check, so a maintenance page throws
            // SistemaEmManutencaoException even on a 200 response.
            await VerificarSeSistemaEstaEmManutencao(response);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return await TrataResponseOKAsync<T>(response);
            }

            await TrataResponseNaoOKAsync(response);
            return default;
        }

        private async Task<T> TrataResponseOKAsync<T>(HttpResponseMessage response)
        {
            IndicadorHTTPSucesso = true;
            MensagemErroChamadaHTTP = null;
            try
            {
                // A body that does not fit T is logged and rethrown; the caller's generic catch
                // then returns default, with the success flag already set to true.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (Exception ex)
            {
                _telemetria.LogarErro("Falha ao deserializar o conteúdo json para o tipo esperado", ex);
                throw;
            }
        }

        private async Task TrataResponseNaoOKAsync(HttpResponseMessage response)
        {
            IndicadorHTTPSucesso = false;

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await TrataStatusCode401(response);
            }
            else if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                // 401 and 403 yield fixed marker strings rather than readable text, presumably so
                // callers can compare against them to decide between re-login and token renewal.
                MensagemErroChamadaHTTP = "IndicadorSessaoExpirada403";
            }
            else
            {
                MensagemErroChamadaHTTP = string.Format("response.StatusCode = {0}. ", (int)response.StatusCode);
            }

            return;
        }

        private async Task TrataStatusCode401(HttpResponseMessage response)
        {
            //Verificar se a mensagem é "CLIENT ID INVALIDO"
            string textoConteudo = await response.Content.ReadAsStringAsync();
            if (textoConteudo.Equals("CLIENT ID INVALIDO"))
            {
                MensagemErroChamadaHTTP = "CLIENT ID INVALIDO";
            }
            else if (!_dadosSessao.IsLogado())
            {
                MensagemErroChamadaHTTP = "IndicadorTokenApiPublicaExpirado";
            }
            else
            {
                //login expirado
                MensagemErroChamadaHTTP = "IndicadorSessaoExpirada401";
            }
        }

        /// <summary>
        /// Verifica se o sistema está indisponivel para manutenção
        /// </summary> 
        private async Task VerificarSeSistemaEstaEmManutencao(HttpResponseMessage response)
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
                if (_telemetria != null)
                {
                    var listPropriedades = new Dictionary<string, string>();
                    if (response.RequestMessage?.RequestUri != null)
                    {
                        listPropriedades.Add("Uri", response.RequestMessage.RequestUri.ToString());
                    }

                    _telemetria.LogarInfo("O backend do DrataDex está indisponível.", listPropriedades);
                }
                // Thrown instead of being recorded, because the generic catch in the callers would
                // otherwise convert it; it reaches the caller unchanged only when not wrapped
                // earlier.
                throw new SistemaEmManutencaoException();
            }
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
