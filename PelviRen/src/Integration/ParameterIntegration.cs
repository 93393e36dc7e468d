using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PelviRen.Models;

namespace PelviRen.Integration
{
    /// <summary>
    /// Parâmetros do aplicativo mantidos no back end (api/parameters), lidos com o token de client credentials.
    /// </summary>
    public class ParameterIntegration : BaseIntegration, IParameterIntegration
    {
        private readonly HttpClient _client;

        public ParameterIntegration(HttpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// A missing token comes back as an exception response, like the other integrations. The
        /// token is sent on this request only.
        /// </summary>
        public async Task<GenericHttpResponseMessage> GetParameter(string accessToken, int parameterCode)
        {
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                    throw new ArgumentNullException(nameof(accessToken), "O Token de acesso é obrigatório para a consulta do parâmetro");

                var request = new HttpRequestMessage(HttpMethod.Get, AppSettings.ENDPOINT_Parameters + parameterCode);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                ResponseMessage = await _client.SendAsync(request);

                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }

        public async Task<GenericHttpResponseMessage> GetTokens(Dictionary<string, string> request)
        {
            try
            {
                ResponseMessage = await _client.PostAsync(AppSettings.ENDPOINT_Oauth_Token, new FormUrlEncodedContent(request));

                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }
    }
}
