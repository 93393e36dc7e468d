/*
 * Calls a security service at AppSettings.SegurancaBaseAddress. It posts a form-encoded token
 * request under an Authorization scheme chosen by the caller, and it fetches the key set from
 * /jwk. Both calls keep the reply in the inherited ResponseMessage and wrap it. Exceptions are
 * returned as the result of CreateExceptionResponseMessage.
 */
namespace PelviRen.Integration
{
    using Models;

    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    public class GovBrSecurityIntegration : BaseIntegration, IGovBrSecurityIntegration
    {
        private readonly HttpClient _client;

        public GovBrSecurityIntegration(HttpClient client)
        {
            _client = client;
        }

        public async Task<GenericHttpResponseMessage> GetTokens(string authenticationScheme, string authenticationInfo, Dictionary<string, string> request)
        {
            try
            {
                // Scheme and value come from the caller. The header stays on the client, so a
                // later GetJwk through the same HttpClient sends it too.
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authenticationScheme, authenticationInfo);

                var httpContent = new FormUrlEncodedContent(request);
                ResponseMessage = await _client.PostAsync($"{AppSettings.SegurancaBaseAddress}/token", httpContent);

                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }

        public async Task<GenericHttpResponseMessage> GetJwk()
        {
            try
            {
                // Sets no header itself and sends whatever Authorization is already on the client.
                ResponseMessage = await _client.GetAsync($"{AppSettings.SegurancaBaseAddress}/jwk");
                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }
    }
}
