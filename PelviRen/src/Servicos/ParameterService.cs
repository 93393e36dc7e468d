using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using PelviRen.Integration;
using PelviRen.Models.Servicos;
using Newtonsoft.Json;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Lê um parâmetro do back end (por exemplo 551, a forma de integração do gráfico de
    /// rentabilidade) com um token de client credentials, como AgenteDeCustodiaService.
    /// </summary>
    public class ParameterService : IParameterService
    {
        private readonly IParameterIntegration _parameterIntegration;

        public ParameterService(IParameterIntegration parameterIntegration)
        {
            _parameterIntegration = parameterIntegration;
        }

        /// <summary>
        /// Never null: a failed token or parameter call comes back as a response that is not
        /// Success, carrying the failure's status.
        /// </summary>
        public async Task<ParameterResponse> GetParameter(int parameterCode)
        {
            var response = new ParameterResponse();
            try
            {
                var tokenClientCredentials = await TokenClientCredentials();

                var resultJson = await _parameterIntegration.GetParameter(tokenClientCredentials, parameterCode);

                if (!resultJson.Success)
                {
                    response.ProcessingStatus = resultJson.ProcessingStatus;
                    return response;
                }

                return JsonConvert.DeserializeObject<ParameterResponse>(await resultJson.ResponseMessage.Content.ReadAsStringAsync()) ?? response;
            }
            catch (Exception ex)
            {
                response.SetStatus("-1", ex.Message);
                return response;
            }
        }

        private async Task<string> TokenClientCredentials()
        {
            var formContent = new Dictionary<string, string> { { "grant_type", "client_credentials" }, { "client_id", AppSettings.ObtemCID() }, { "client_secret", AppSettings.ObtemCS() } };

            var resultJson = await _parameterIntegration.GetTokens(formContent);

            if (!resultJson.Success)
                return null;

            var resultado = System.Text.Json.JsonSerializer.Deserialize<JsonElement>(await resultJson.ResponseMessage.Content.ReadAsStringAsync());

            return resultado.GetProperty("access_token").ToString();
        }
    }
}
