/*
 * Implemented by ParameterIntegration: fetches one parameter by numeric code with a bearer token,
 * and posts a form for tokens.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;

namespace PelviRen.Integration
{
    public interface IParameterIntegration
    {
        Task<GenericHttpResponseMessage> GetParameter(string accessToken, int parameterCode);

        Task<GenericHttpResponseMessage> GetTokens(Dictionary<string, string> request);
    }
}
