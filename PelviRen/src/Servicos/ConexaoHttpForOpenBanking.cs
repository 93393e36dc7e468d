/*
 * Sends JSON calls whose replies come in the BaseB3OpenBankingResponse envelope, using the pinned
 * client of ConexaoHttpBase. Every reply goes through ProcessaResponseAsync, so a failed status
 * becomes an error inside the envelope, while send failures and maintenance pages still arrive as
 * exceptions.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelviRen.DadosLocais;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    public sealed class ConexaoHttpForOpenBanking : ConexaoHttpBase, IConexaoHttpForOpenBanking
    {
        /// <summary>
        /// The same settings serialize request bodies and parse replies, so both directions follow
        /// the same naming and converter rules.
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings;

        public ConexaoHttpForOpenBanking(JsonSerializerSettings settings, IDadosSessao dadosSessao, ITelemetria telemetria) : base(dadosSessao, telemetria)
        {
            _serializerSettings = settings;
        }

        public async Task<BaseB3OpenBankingResponse<T>> GetAsync<T>(string uri) where T : class
        {
            // Only GET uses the retrying overload, so POST, PUT and DELETE are each sent once.
            return await ProcessaResponseAsync<T>(await SendAsync(uri, AppSettings.RETENTATIVAS_GET));
        }

        public async Task<BaseB3OpenBankingResponse<T>> PostAsync<T>(string uri, object objPost) where T : class
        {
            return await ProcessaResponseAsync<T>(await SendAsync(new HttpRequestMessage(HttpMethod.Post, uri) { Content = PrepareStringContent(objPost, _serializerSettings) }));
        }

        public async Task<BaseB3OpenBankingResponse<T>> PutAsync<T>(string uri, object objPut) where T : class
        {
            return await ProcessaResponseAsync<T>(await SendAsync(new HttpRequestMessage(HttpMethod.Put, uri) { Content = PrepareStringContent(objPut, _serializerSettings) }));
        }

        public async Task<BaseB3OpenBankingResponse<T>> DeleteAsync<T>(string uri) where T : class
        {
            return await ProcessaResponseAsync<T>(await SendAsync(new HttpRequestMessage(HttpMethod.Delete, uri)));
        }

        /// <summary>
        /// The body is read as the envelope whatever the status, so the server's own errors are
        /// kept. A failed status also adds an error whose text is the marker the use cases look for
        /// ("IndicadorSessaoExpirada401") or the status code.
        /// </summary>
        private async Task<BaseB3OpenBankingResponse<T>> ProcessaResponseAsync<T>(HttpResponseMessage response) where T : class
        {
            // This check comes before parsing, and a maintenance page throws here, so no envelope
            // is returned for it.
            await VerificarSeSistemaEstaEmManutencao(response);

            var conteudo = await response.Content.ReadAsStringAsync();
            BaseB3OpenBankingResponse<T> resultado = null;
            try
            {
                // A JsonException on a success status is not caught and reaches the caller.
                resultado = JsonConvert.DeserializeObject<BaseB3OpenBankingResponse<T>>(conteudo, _serializerSettings);
            }
            catch (JsonException e) when (!response.IsSuccessStatusCode)
            {
                // An error page that is not the envelope only loses its text.
                Telemetria.LogarErro("Resposta de erro fora do formato esperado", e, null);
            }
            // An empty body deserializes to null, and so does a swallowed parse error; both get an
            // empty envelope so an error can still be added.
            resultado = resultado ?? new BaseB3OpenBankingResponse<T>();

            if (!response.IsSuccessStatusCode)
            {
                // For example, 401 adds the marker, while 500 adds "response.StatusCode = 500. ".
                var indicador = response.StatusCode == HttpStatusCode.Unauthorized
                    ? "IndicadorSessaoExpirada401"
                    : $"response.StatusCode = {(int)response.StatusCode}. ";
                resultado.AdicionarErro("-1", "Ops, tivemos um problema", indicador);
            }

            return resultado;
        }
    }
}
