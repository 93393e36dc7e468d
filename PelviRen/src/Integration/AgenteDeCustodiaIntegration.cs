/*
 * Calls two custody-agent endpoints through the injected HttpClient. One is a bearer-authenticated
 * GET of the agent list, the other a form-encoded POST for OAuth tokens. Each method stores the
 * raw reply in the inherited ResponseMessage and wraps it in a GenericHttpResponseMessage. Any
 * exception, including the missing-token check, is passed to CreateExceptionResponseMessage, and
 * its result is returned instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PelviRen.Models;

namespace PelviRen.Integration
{
    public class AgenteDeCustodiaIntegration : BaseIntegration, IAgenteDeCustodiaIntegration
    {
        private readonly HttpClient _client;

        public AgenteDeCustodiaIntegration(HttpClient client)
        {
            _client = client;
        }
        public async Task<GenericHttpResponseMessage> GetAgentesDeCustodia(string accessToken)
        {
            try
            {
                // This throw is caught just below, so callers get a response object, not an
                // exception.
                if (string.IsNullOrEmpty(accessToken))
                    throw new ArgumentNullException(nameof(accessToken), "O Token de acesso é obrigatório para a consulta do nível da conta");

                // The header is set on the client's DefaultRequestHeaders, so it stays for every
                // later request made through this HttpClient, GetTokens included.
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                ResponseMessage = await _client.GetAsync(AppSettings.ENDPOINT_AgentesDeCustodia);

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
                // Each dictionary entry becomes one name=value pair of an
                // application/x-www-form-urlencoded body.
                var httpContent = new FormUrlEncodedContent(request);
                ResponseMessage = await _client.PostAsync(AppSettings.ENDPOINT_Oauth_Token, httpContent);

                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }
    }
}
