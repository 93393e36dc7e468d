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
using PelviRen.Seguranca;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Faz a conexão http
    /// </summary>
    public class ConexaoHttp : ConexaoHttpBase, IConexaoHttp
    {
        /// <summary>
        /// One instance holds per-call state (success flag, error message, exception) that callers
        /// read right after a call, so calls on the same instance must not overlap.
        /// </summary>
        /// <summary>
        /// Reset to false at the start of every call and set to true only by TrataResponseOKAsync.
        /// </summary>
        private bool IndicadorHTTPSucesso { get; set; }
        private string MensagemErroChamadaHTTP { get; set; }

        private Exception ExcecaoChamadaHTTP { get; set; }

        public ConexaoHttp(IDadosSessao dadosSessao, ITelemetria telemetria) : base(dadosSessao, telemetria)
        {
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

        public Task<T> GetAsync<T>(string uri)
        {
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Get, uri));
        }

        /// <summary>
        /// Faz um post async no endpoint da apiB3 expandido nessa classe
        /// </summary> 
        public Task<T> PostAsync<T>(string uri, object objPost)
        {
            // Serialized with JsonConvert defaults, so property names and enums keep the .NET form
            // unless the type says otherwise.
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Post, uri) { Content = PrepareStringContent(objPost, null) });
        }

        public Task<T> PutAsync<T>(string uri, object objPut)
        {
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Put, uri) { Content = PrepareStringContent(objPut, null) });
        }

        public Task<T> DeleteAsync<T>(string uri)
        {
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Delete, uri));
        }

        /// <summary>
        /// Failures, including no connectivity, are recorded and give default; only an outdated
        /// version (pinning failure) is thrown to the caller.
        /// </summary>
        private async Task<T> EnviarAsync<T>(HttpRequestMessage request)
        {
            try
            {
                IndicadorHTTPSucesso = false;
                MensagemErroChamadaHTTP = null;

                var response = await SendAsync(request);

                return await ProcessaResponseAsync<T>(response);
            }
            catch (VersaoDesatualizadaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return default;
            }
        }

        /// <summary>
        /// Método generico utilizado para todas as chamadas http dos serviços de autorização de acesso
        /// Swagger e a autorização de uso das APIS
        /// </summary>
        public override async Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization)
        {
            try
            {
                return await base.PostFormUrlEncodedContentAsync(uri, dictParametros, authorization);
            }
            catch (VersaoDesatualizadaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                TrataExcecaoChamadaHTTP(ex);
                return null;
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
                Telemetria.LogarErro("Falha ao deserializar o conteúdo json para o tipo esperado", ex);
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
            else if (!DadosSessao.IsLogado())
            {
                MensagemErroChamadaHTTP = "IndicadorTokenApiPublicaExpirado";
            }
            else
            {
                //login expirado
                MensagemErroChamadaHTTP = "IndicadorSessaoExpirada401";
            }
        }
    }
}
