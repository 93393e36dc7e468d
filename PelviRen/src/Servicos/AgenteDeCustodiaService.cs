/*
 * Fetches the list of custody agents in two calls through the injected integration. It first
 * obtains a client-credentials access token, then passes that token to the agents call and reads
 * the "data.custodiesAgents" array from the JSON body. A non-OK processing status is returned to
 * the caller inside the response, while any exception becomes null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using PelviRen.Integration;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Utils;
using Newtonsoft.Json;
using Prism.Mvvm;
using Prism.Services;
using Xamarin.Forms;

namespace PelviRen.Servicos
{
    public class AgenteDeCustodiaService : IAgenteDeCustodiaService
    {
        private readonly IAgenteDeCustodiaIntegration _agenteDeCustodiaIntegration;
        public AgenteDeCustodiaService(IAgenteDeCustodiaIntegration agenteDeCustodiaIntegration)
        {
            _agenteDeCustodiaIntegration = agenteDeCustodiaIntegration;
        }

        /// <summary>
        /// Returns null on any exception, including when the body lacks "data" or
        /// "custodiesAgents". On a non-OK status it returns a response with only ProcessingStatus
        /// set and no list.
        /// </summary>
        public async Task<AgentesDeCustodiaResponse> ObterAgentesDeCustodia()
        {
            try
            {
                AgentesDeCustodiaResponse response = new AgentesDeCustodiaResponse();

                // This is null when the token request fails, and it is still passed on to the
                // agents call.
                string tokenClientCredentials = await TokenClientCredentials();

                var resultJson = await _agenteDeCustodiaIntegration.GetAgentesDeCustodia(tokenClientCredentials);

                if (!resultJson.ProcessingStatus.StatusCode.Equals(BizSts.PROCESSAMENTO_OK))
                {
                    response.ProcessingStatus = resultJson.ProcessingStatus;
                    return response;
                }

                // System.Text.Json is used only to navigate to the nested array, whose raw JSON
                // text is then handed to Newtonsoft to build the typed list.
                var result = System.Text.Json.JsonSerializer.Deserialize<JsonElement>(await resultJson.ResponseMessage.Content.ReadAsStringAsync());

                response.ListaAgenteDeCustodia = JsonConvert.DeserializeObject<List<AgenteDeCustodia>>(result.GetProperty("data").GetProperty("custodiesAgents").ToString());

                return response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends grant_type, client id and client secret as form fields and returns the
        /// "access_token" property as text, or null on a non-OK status or any exception.
        /// </summary>
        private async Task<string> TokenClientCredentials()
        {
            try
            {
                var formContent = new Dictionary<string, string> { { "grant_type", "client_credentials" }, { "client_id", AppSettings.ObtemCID() }, { "client_secret", AppSettings.ObtemCS() } };

                var resultJson = await _agenteDeCustodiaIntegration.GetTokens(formContent);

                if (!BizSts.PROCESSAMENTO_OK.Equals(resultJson.ProcessingStatus.StatusCode))
                    return null;

                var resultado = System.Text.Json.JsonSerializer.Deserialize<JsonElement>(await resultJson.ResponseMessage.Content.ReadAsStringAsync());

                return resultado.GetProperty("access_token").ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
