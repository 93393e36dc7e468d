/*
 * Sends a fixed-income curve query for a public bond to the backend and returns the parsed
 * response. ConsultarCurva validates the query, wraps it in a Request envelope, serializes it as
 * UTF-8 JSON, adds a per-platform ApplicationId header and posts it through the injected legacy
 * HTTP connection. The body is parsed into the same response type whether or not the status is a
 * success.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PelviRen.Integration;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Servicos
{
    public class CalculadoraRendaFixaIntegration : BaseIntegration, ICalculadoraRendaFixaIntegration
    {
        private readonly IConexaoHttpForLegacy _conexaoHttp;

        public CalculadoraRendaFixaIntegration(IConexaoHttpForLegacy conexaoHttp)
        {
            _conexaoHttp = conexaoHttp;
        }

        /// <summary>
        /// The ArgumentException is thrown before any request is built, and ConsultarCurva does not
        /// catch it, so bad input reaches the caller as an exception. For example, a
        /// CodigoTituloPublico of 0 fails here.
        /// </summary>
        private void ValidateParameters(CurvaTituloConsulta parametros)
        {
            if (parametros == null)
            {
                throw new ArgumentException("Parâmetros de consulta não informados");
            }

            if (parametros.CodigoTituloPublico <= 0)
            {
                throw new ArgumentException("O código do título público não foi informado ou é inválido");
            }

            // DateTime.MinValue is the default of an unset DateTime, so it is read as no date
            // given.
            if (parametros.DataReferencia == DateTime.MinValue)
            {
                throw new ArgumentException("A data de referência não foi informada ou é inválida");
            }

            if (parametros.QuantidadeTitulo <= 0)
            {
                throw new ArgumentException("A quantidade de títulos não foi informada ou é inválida");
            }
        }

        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ConsultarCurva(CurvaTituloConsulta parametros)
        {
            ValidateParameters(parametros);

            var requestData = new DrataDex.Core.Model.Request<CurvaTituloConsulta>(parametros);

            var content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, "application/json");

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, AppSettings.ENDPOINT_CalculateCurves);
            httpRequest.Content = content;

            httpRequest.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                httpRequest.Headers.Add("ApplicationId", "Aplicativo_Android");
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                httpRequest.Headers.Add("ApplicationId", "Aplicativo_iOS");
            }
            else
            {
                httpRequest.Headers.Add("ApplicationId", "Aplicativo_Outros");
            }

            var response = await _conexaoHttp.PostAsync(httpRequest);

            // An error body is read with a blocking .Result and parsed directly by JsonConvert,
            // while a success body goes through the inherited DeserializeObject helper.
            if (!response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<BaseB3OpenBankingResponse<CurvaTitulo>>(response.Content.ReadAsStringAsync().Result);
            }
            else
            {
                return DeserializeObject<BaseB3OpenBankingResponse<CurvaTitulo>>(response);
            }
        }
    }
}
