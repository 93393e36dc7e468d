/*
 * Declares two asynchronous calls that return GenericHttpResponseMessage: one takes an access
 * token, the other a string dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;

namespace PelviRen.Integration
{
    public interface IAgenteDeCustodiaIntegration
    {
        Task<GenericHttpResponseMessage> GetAgentesDeCustodia(string accessToken);

        Task<GenericHttpResponseMessage> GetTokens(Dictionary<string, string> request);
    }
}
