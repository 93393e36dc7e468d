/*
 * Wraps the base HTTP connection so that GET, POST, PUT and DELETE calls never throw to callers
 * and instead report failures through the MensagemErroChamadaHttp and ExcecaoChamadaHttp
 * properties of this instance. Typed calls send the request, pass the response to
 * ProcessaResponseAsync, and deserialize the JSON body only for status 200. Any other status, or
 * any exception, gives default(T) plus a message. Callers should read the properties right after
 * each call, because every call on the instance overwrites the same state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using Newtonsoft.Json;

namespace PelviRen.Servicos
{
    public sealed class ConexaoHttpForLegacy : ConexaoHttpBase, IConexaoHttpForLegacy
    {
        /// <summary>
        /// Settings injected by the constructor, used both to serialize request bodies and to
        /// deserialize OK responses.
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings;

        public string MensagemErroChamadaHttp { get; private set; }
        public Exception ExcecaoChamadaHttp { get; private set; }


        public bool HouveExcecao => ExcecaoChamadaHttp != null;
        /// <summary>
        /// True while the message is null or empty, so it is also true before any call has been
        /// made.
        /// </summary>
        public bool SucessoChamadaHTTP => String.IsNullOrEmpty(MensagemErroChamadaHttp);

        /// <summary>
        /// Builds the message by joining the outer and inner exception messages with no separator,
        /// then may replace it with a more specific text.
        /// </summary>
        private void TratarExcecaoChamadaHttp(Exception ex)
        {
            string mensagemErroTratada = ex.Message + (ex.InnerException != null ? ex.InnerException.Message : (string.Empty));

            // The check looks for the text anywhere in the joined message, so it also matches when
            // the text is only in the inner exception.
            if (mensagemErroTratada.Contains("TrustFailure"))
            {
                mensagemErroTratada =
                    "Servidor não reconhecido pelo aplicativo (pinagem com a chave definida falhou) \r\n                            AppSettings.CHAVE_PUBLICA_BACKEND usadas = " + string.Join(";", AppSettings.ObtemChavesPublicasBackend());
            }

            if (ex is TaskCanceledException)
            {
                // A cancelled task whose token was not asked to cancel is reported as a client
                // timeout instead of a cancellation.
                if (!((TaskCanceledException)ex).CancellationToken.IsCancellationRequested)
                {
                    mensagemErroTratada = "Timeout client expirou";
                }
            }

            MensagemErroChamadaHttp = mensagemErroTratada;
            ExcecaoChamadaHttp = ex;
        }

        private T TratarExcecaoChamadaHttpComRetornoPadrao<T>(Exception exception)
        {
            TratarExcecaoChamadaHttp(exception);
            return default(T);
        }

        private async Task<T> ProcessaResponseAsync<T>(HttpResponseMessage response)
        {
            // This runs before the status is checked, so it sees every response, including 200
            // responses.
            await VerificarSeSistemaEstaEmManutencao(response);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return await TrataResponseOKAsync<T>(response);
            }
            else
            {
                return await TrataResponseNaoOKAsync<T>(response);
            }
        }

        private async Task<T> TrataResponseOKAsync<T>(HttpResponseMessage response)
        {
            // The message is cleared before deserializing, so a successful 200 leaves
            // SucessoChamadaHTTP true.
            MensagemErroChamadaHttp = string.Empty;
            try
            {
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), _serializerSettings);
            }
            catch (Exception e)
            {
                Telemetria.LogarErro("Falha ao deserializar o conteúdo json para o tipo esperado", e, null);
                // Rethrown so that the catch in the public method turns it into default(T) and
                // sets the error message again.
                throw;
            }
        }

        private async Task<T> TrataResponseNaoOKAsync<T>(HttpResponseMessage response)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await TrataStatusCode401(response);
            }
            else if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                MensagemErroChamadaHttp = "IndicadorSessaoExpirada403";
            }
            else
            {
                MensagemErroChamadaHttp = $"response.StatusCode = {(int)response.StatusCode}. ";
            }

            // Every non-200 status, including other 2xx codes, returns default(T). For example, a
            // 500 sets the message "response.StatusCode = 500. ".
            return default(T);
        }

        private async Task TrataStatusCode401(HttpResponseMessage response)
        {
            string conteudoRetorno = await response.Content.ReadAsStringAsync();

            // Only an exact, case-sensitive match of the whole body counts. Any other 401 body is
            // classed by whether a session is logged in.
            if (conteudoRetorno.Equals("CLIENT ID INVALIDO"))
            {
                MensagemErroChamadaHttp = "CLIENT ID INVALIDO";
            }
            else
            {
                MensagemErroChamadaHttp = DadosSessao.IsLogado() ? "IndicadorSessaoExpirada401" : "IndicadorTokenApiPublicaExpirado";
            }
        }

        private async Task<T> PostPutAsync<T>(string uri, HttpMethod method, object source)
        {
            try
            {
                // The body is serialized with the same settings later used to read the response.
                var response = await SendAsync(new HttpRequestMessage(method, uri)
                {
                    Content = PrepareStringContent(source, _serializerSettings)
                });
                return await ProcessaResponseAsync<T>(response);

            }
            catch (Exception ex)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<T>(ex);
            }
        }

        public ConexaoHttpForLegacy(JsonSerializerSettings settings, IDadosSessao dadosSessao, ITelemetria telemetria) : base(dadosSessao, telemetria)
        {
            _serializerSettings = settings;
        }

        public async Task<T> GetAsync<T>(string uri)
        {
            try
            {
                // The typed GET is the only method here that passes a retry count.
                var response = await SendAsync(uri, AppSettings.RETENTATIVAS_GET);
                return await ProcessaResponseAsync<T>(response);
            }
            catch (Exception ex)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<T>(ex);
            }
        }

        public async Task<HttpResponseMessage> GetAsync(string uri)
        {
            try
            {
                // Returns the raw response without status processing, so a non-200 status neither
                // sets nor clears the error message. On an exception it returns null.
                return await SendAsync(uri, AppSettings.RETENTATIVAS_GET);
            }
            catch (Exception e)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<HttpResponseMessage>(e);
            }
        }

        public async Task<T> PostAsync<T>(string uri, object objPost)
        {
            return await PostPutAsync<T>(uri, HttpMethod.Post, objPost);
        }

        public async Task<HttpResponseMessage> PostAsync(HttpRequestMessage httpRequestMessage)
        {
            try
            {
                return await SendAsync(httpRequestMessage);
            }
            catch (Exception ex)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<HttpResponseMessage>(ex);
            }
        }

        /// <summary>
        /// Overridden only to catch exceptions from the base call, so a failure returns null and
        /// sets the error properties.
        /// </summary>
        public async override Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization)
        {
            try
            {
                return await base.PostFormUrlEncodedContentAsync(uri, dictParametros, authorization);
            }
            catch (Exception ex)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<HttpResponseMessage>(ex);
            }
        }

        public async Task<T> PutAsync<T>(string uri, object objPut)
        {
            return await PostPutAsync<T>(uri, HttpMethod.Put, objPut);
        }

        public async Task<T> DeleteAsync<T>(string uri)
        {
            try
            {
                // The request is sent with no body and no retry count, and the response goes
                // through the same status handling as GET.
                var response = await SendAsync(new HttpRequestMessage(HttpMethod.Delete, uri));
                return await ProcessaResponseAsync<T>(response);
            }
            catch (Exception ex)
            {
                return TratarExcecaoChamadaHttpComRetornoPadrao<T>(ex);
            }
        }
    }
}
